/*
 * Static helpers that report assembly identity. They return the calling assembly's file name and
 * its version as major.minor.build. They also return this assembly's product name, falling back to
 * its simple name when no product attribute is present.
 */
using System;
using System.Linq;
using System.Reflection;

namespace evtarix.CSPrint
{
  public static class CEnvironment
  {
    public static string GetCallingAssembly()
    {
      return System.IO.Path.GetFileName(System.Reflection.Assembly.GetCallingAssembly().GetName().CodeBase);
    }

    public static string GetExecutingVersion()
    {
      Version RetVal = System.Reflection.Assembly.GetCallingAssembly().GetName().Version;
      return RetVal.Major.ToString() + "." + RetVal.Minor.ToString() + "." + RetVal.Build.ToString();
    }

    public static string GetApplicationName()
    {
      System.Reflection.Assembly Info = Assembly.GetExecutingAssembly();
      AssemblyName name = Info.GetName();
      // SingleOrDefault yields null when the attribute is absent, which routes to the simple-name
      // fallback below.
      var att = Info.GetCustomAttributes(false)
          .Where(p => p.GetType() == typeof(AssemblyProductAttribute))
          .SingleOrDefault() as AssemblyProductAttribute;
      if (att != null) return att.Product;
      else
        return name.Name;
    }
  }
}
