/*
 * Resolves a printer's paper sources (trays) through one static list that every lookup shares,
 * with all access serialized by one lock. On a cache miss the list is read from a tab-separated
 * file in the temp folder, which is discarded after 30 days. If that gives nothing, the list is
 * taken from the printer driver through PrinterSettings and written back to the file. The
 * primary-tray lookups move the tray whose RawKind equals the primary tray to index 0, so their
 * "first entry" fallback returns that tray. The printer-only lookups reset the cached primary tray
 * to -1, so a later primary-tray lookup with any other tray value rebuilds and reorders the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Printing;
using System.IO;

namespace evtarix.CSPrint
{
  public class PrinterHelper
  {
    /// <summary>
    /// Every lookup and ClearTrayList take this lock before touching the three static fields below,
    /// because they are shared by all callers.
    /// </summary>
    private static readonly object lockObject = new object();

    /// <summary>
    /// Printer name and primary tray that PaperSources was last built for; a mismatch on either one
    /// makes the next lookup clear and reload the list.
    /// </summary>
    static string _Cached_sPrinterName = "";
    static int _Cached_iPrimaryTray = -1;
    static List<PaperSource> PaperSources = new List<PaperSource>();

    /// <summary>
    /// Returns null when the file is missing or cannot be opened, with the message written to the
    /// console. Reads in code page 1252, the same encoding CreateFile writes.
    /// </summary>
    static StreamReader OpenFile(string datei)
    {
      if (!File.Exists(datei))
        return null;

      try
      {
        Encoding encoding = Encoding.GetEncoding(1252);
        return new StreamReader(File.OpenRead(datei), encoding);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        return null;
      }
    }

    /// <summary>
    /// Creates or truncates the file with no sharing and returns null on failure.
    /// SavePrinterPapersource then hits a null writer, and its catch turns that into false.
    /// </summary>
    public static StreamWriter CreateFile(string datei)
    {
      Encoding encoding = Encoding.GetEncoding(1252);
      try
      {
        FileStream f = new FileStream(datei, System.IO.FileMode.Create,
                       System.IO.FileAccess.Write, System.IO.FileShare.None);

        return new StreamWriter(f, encoding);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Maps a printer name to "&lt;name&gt;.info" in the temp folder, with characters not allowed
    /// in file names replaced by underscores. The four passes collapse backslash runs of up to
    /// sixteen into one before the last replace. For example, \\srv\HP 4000 becomes \srv\HP 4000
    /// and then _srv_HP 4000.info.
    /// </summary>
    public static string GetPrinterInfoFile(string sPrinterName)
    {
      string fileName = sPrinterName + ".info";
      fileName = fileName.Replace("\"", "_");
      fileName = fileName.Replace("*", "_");
      fileName = fileName.Replace("/", "_");
      fileName = fileName.Replace("<", "_");
      fileName = fileName.Replace(">", "_");
      fileName = fileName.Replace("?", "_");
      fileName = fileName.Replace("|", "_");
      fileName = fileName.Replace(":", "_");
      fileName = fileName.Replace("\\\\", "\\");
      fileName = fileName.Replace("\\\\", "\\");
      fileName = fileName.Replace("\\\\", "\\");
      fileName = fileName.Replace("\\\\", "\\");
      fileName = fileName.Replace("\\", "_");

      string tempFolder = Path.GetTempPath();

      return Path.Combine(tempFolder, fileName);
    }

    /// <summary>
    /// The out list is always a fresh instance, even on failure. Returns false when the file is
    /// expired (and deleted), missing, unreadable or throws; callers then fall back to the driver.
    /// Lines with fewer than two tab-separated fields are skipped.
    /// </summary>
    public static bool LoadPrinterPapersource(string printerName, out List<PaperSource> listPaperSource)
    {
      listPaperSource = new List<PaperSource>();

      try
      {

        string fileInfo = GetPrinterInfoFile(printerName);

        //vérifier si le fichier est encore ok
        if (File.Exists(fileInfo))
        {
          DateTime createTime = File.GetCreationTime(fileInfo);
          DateTime now = DateTime.Now;
          // A file created on the 1st is treated as valid until the 31st at the same hour, then
          // deleted on the next load.
          createTime = createTime.AddDays(30);

          if (createTime < now) //supprimer le fichier qui est trop vieux
          {
            File.Delete(fileInfo);

            return false;
          }
        }

        using (StreamReader file = OpenFile(fileInfo))
        {
          if (file == null)
            return false;

          for (; ; )
          {
            string line = file.ReadLine();

            if (line == null)
              break;

            string[] sParam = line.Split('\t');

            if (sParam.Length >= 2)
            {
              string sRawKind = sParam[0];
              string sName = sParam[1];

              int iRawKind = 0;
              // A non-numeric first field leaves iRawKind at 0 instead of skipping the line.
              int.TryParse(sRawKind, out iRawKind);

              var paperSource = new PaperSource();
              paperSource.RawKind = iRawKind;
              paperSource.SourceName = sName;
              listPaperSource.Add(paperSource);
            }
          }
          file.Close();
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Writes one "RawKind&lt;TAB&gt;SourceName" line per source. An empty list still produces an
    /// empty file.
    /// </summary>
    public static bool SavePrinterPapersource(string printerName, List<PaperSource> listPaperSources)
    {
      try
      {
        string fileInfo = GetPrinterInfoFile(printerName);
        using (StreamWriter file = CreateFile(fileInfo))
        {
          foreach (PaperSource paperSource in listPaperSources)
          {
            string sLine = String.Format("{0}\t{1}", paperSource.RawKind.ToString(), paperSource.SourceName);

            file.WriteLine(sLine);
          }

          file.Close();
        }

        // Overwriting an existing file with FileMode.Create keeps its old creation time. Without
        // this reset, the 30-day age checked in LoadPrinterPapersource would keep counting from
        // the first save.
        File.SetCreationTime(fileInfo, DateTime.Now);
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Returns the cached source whose RawKind matches, otherwise the first cached source. When
    /// neither the file nor the driver reports any source, it returns the printer's default page
    /// paper source, which is not cached.
    /// </summary>
    public static PaperSource GetPapersource(string printerName, int paperSourceRawKind)
    {
      lock (lockObject) //s'assurer de faire la requete une par une
      {
        // This path never moves a primary tray to the front. Resetting the tray to -1 keeps the
        // primary-tray lookups from trusting the list order.
        _Cached_iPrimaryTray = -1; //ne pas mettre à jour le PaperSource dans la liste PaperSources

        //check for valid tray
        if (_Cached_sPrinterName != printerName)
          PaperSources.Clear();

        if (PaperSources.Count == 0)
        {
          // The out argument replaces the static list with the new instance built by
          // LoadPrinterPapersource.
          LoadPrinterPapersource(printerName, out PaperSources);
          _Cached_sPrinterName = printerName;

          if (PaperSources.Count == 0)
          {
            PrinterSettings ps = new PrinterSettings();
            ps.PrinterName = printerName;
            for (int i = 0; i < ps.PaperSources.Count; i++)
            {
              PaperSources.Add(ps.PaperSources[i]);
            }

            SavePrinterPapersource(printerName, PaperSources);

            if (PaperSources.Count == 0)//s'assurer au moins d'une source
              return ps.DefaultPageSettings.PaperSource;
          }
        }

        if (PaperSources != null)
          foreach (PaperSource ps in PaperSources)
          {
            if (ps.RawKind == paperSourceRawKind)
              return ps;
          }

        return PaperSources?.Count > 0 ? PaperSources[0] : null;
      }
    }

    /// <summary>
    /// Matches by name case-insensitively, first exactly and then with surrounding spaces trimmed,
    /// otherwise returns the first source. Unlike the RawKind overload, it returns null when no
    /// source exists. sourceName must not be null.
    /// </summary>
    public static PaperSource GetPapersource(string printerName, string sourceName)
    {
      lock (lockObject) //s'assurer de faire la requete une par une
      {
        _Cached_iPrimaryTray = -1; //ne pas mettre à jour le PaperSource dans la liste PaperSources

        //check for valid tray
        if (_Cached_sPrinterName != printerName)
          PaperSources.Clear();

        if (PaperSources.Count == 0)
        {
          LoadPrinterPapersource(printerName, out PaperSources);
          _Cached_sPrinterName = printerName;

          if (PaperSources.Count == 0)
          {
            PrinterSettings ps = new PrinterSettings();
            ps.PrinterName = printerName;
            for (int i = 0; i < ps.PaperSources.Count; i++)
            {
              PaperSources.Add(ps.PaperSources[i]);
            }

            SavePrinterPapersource(printerName, PaperSources);
          }
        }

        foreach (PaperSource ps in PaperSources)
        {
          if (ps.SourceName.ToLower() == sourceName.ToLower())
            return ps;
        }

        foreach (var ps in PaperSources)
        {
          if (ps.SourceName.ToLower().Trim() == sourceName.ToLower().Trim())
            return ps;
        }

        return PaperSources?.Count > 0 ? PaperSources[0] : null;
      }
    }

    /// <summary>
    /// The index is applied to the reordered list. For example, loaded kinds [1, 2, 15] with
    /// primaryTray 15 become [15, 1, 2], so index 0 gives tray 15. Returns null for an out-of-range
    /// index.
    /// </summary>
    public static PaperSource GetPapersourceByIndex(string printerName, int primaryTray, int index)
    {
      lock (lockObject)
      {
        PaperSource paperSource = null;

        //check for valid tray
        if (_Cached_sPrinterName != printerName || _Cached_iPrimaryTray != primaryTray)
          PaperSources.Clear();

        if (PaperSources.Count == 0)
        {
          LoadPrinterPapersource(printerName, out PaperSources);

          if (PaperSources.Count == 0)
          {
            PrinterSettings ps = new PrinterSettings();
            ps.PrinterName = printerName;
            for (int i = 0; i < ps.PaperSources.Count; i++)
            {
              PaperSources.Add(ps.PaperSources[i]);
            }

            SavePrinterPapersource(printerName, PaperSources);
          }

          for (int i = 0; i < PaperSources.Count; i++)
          {
            paperSource = PaperSources[i];

            // Only the first source with that RawKind moves. If none matches, the file or driver
            // order is kept.
            if (paperSource.RawKind == primaryTray)
            {
              PaperSources.RemoveAt(i);
              PaperSources.Insert(0, paperSource);

              break;
            }
          }

          _Cached_sPrinterName = printerName;
          _Cached_iPrimaryTray = primaryTray;
        }

        if (index < 0 || index >= PaperSources.Count) //s'assurer au moins d'une source
          return null;

        return PaperSources[index];
      }
    }

    /// <summary>
    /// Same reload and reorder as GetPapersourceByIndex. An unmatched RawKind falls back to index
    /// 0, which is the primary tray when it was found.
    /// </summary>
    public static PaperSource GetPapersourceByRawKind(string printerName, int iPrimaryTray, int paperSourceRawKind)
    {
      lock (lockObject)
      {
        PaperSource paperSource = null;

        //check for valid tray
        if (_Cached_sPrinterName != printerName || _Cached_iPrimaryTray != iPrimaryTray)
          PaperSources.Clear();

        if (PaperSources?.Count == 0)
        {
          LoadPrinterPapersource(printerName, out PaperSources);

          if (PaperSources.Count == 0)
          {
            PrinterSettings ps = new PrinterSettings();
            ps.PrinterName = printerName;
            for (int i = 0; i < ps.PaperSources.Count; i++)
            {
              PaperSources.Add(ps.PaperSources[i]);
            }

            SavePrinterPapersource(printerName, PaperSources);
          }

          for (int i = 0; i < PaperSources.Count; i++)
          {
            paperSource = PaperSources[i];

            if (paperSource.RawKind == iPrimaryTray)
            {
              PaperSources.RemoveAt(i);
              PaperSources.Insert(0, paperSource);

              break;
            }
          }

          _Cached_sPrinterName = printerName;
          _Cached_iPrimaryTray = iPrimaryTray;
        }

        paperSource = null;

        for (int i = 0; i < PaperSources?.Count; i++)
        {
          paperSource = PaperSources[i];

          if (paperSource?.RawKind == paperSourceRawKind)
            return paperSource;
        }

        return PaperSources?.Count > 0 ? PaperSources[0] : null; //s'assurer au moins d'une source
      }
    }

    /// <summary>
    /// Reads directly from the given PrinterSettings with no caching. An out-of-range index gives
    /// the printer's default page paper source.
    /// </summary>
    public static PaperSource SafeGetPaperSource(PrinterSettings ps, int index)
    {
      if (index >= 0 && index < ps.PaperSources?.Count)
        return ps.PaperSources[index];

      return ps.DefaultPageSettings.PaperSource;
    }

    /// <summary>
    /// Scans the driver's sources for the first matching RawKind, otherwise returns the default
    /// page paper source.
    /// </summary>
    public static PaperSource SafeGetPaperSourceByRawKind(PrinterSettings ps, int rawKind)
    {
      if (ps.PaperSources != null)
        foreach (object ss in ps.PaperSources)
        {
          PaperSource paperSource = ss as PaperSource;
          if (paperSource?.RawKind == rawKind)
            return paperSource;
        }

      return ps.DefaultPageSettings.PaperSource;
    }

    /// <summary>
    /// Same scan over paper sizes, with the default page paper size as the fallback.
    /// </summary>
    public static PaperSize SafeGetPaperSizeByRawKind(PrinterSettings ps, int rawKind)
    {
      if (ps.PaperSizes != null)
        foreach (object ss in ps.PaperSizes)
        {
          PaperSize paperSize = ss as PaperSize;
          if (paperSize?.RawKind == rawKind)
            return paperSize;
        }

      return ps.DefaultPageSettings.PaperSize;
    }

    /// <summary>
    /// Same cache key and reorder as the other primary-tray lookups. When nothing matches, returns
    /// the first source if primaryTrayIfNotValid is set and the list is not empty, otherwise null.
    /// </summary>
    public static PaperSource GetPapersource(string printerName, int paperSourceRawKind, int primaryTray, bool primaryTrayIfNotValid = true)
    {
      lock (lockObject) //s'assurer de faire la requete une par une
      {
        PaperSource paperSource = null;

        //check for valid tray
        if (_Cached_sPrinterName != printerName || _Cached_iPrimaryTray != primaryTray)
          PaperSources.Clear();

        if (PaperSources.Count == 0)
        {
          LoadPrinterPapersource(printerName, out PaperSources);

          if (PaperSources.Count == 0)
          {
            PrinterSettings ps = new PrinterSettings();
            ps.PrinterName = printerName;
            for (int i = 0; i < ps.PaperSources.Count; i++)
            {
              PaperSources.Add(ps.PaperSources[i]);
            }

            SavePrinterPapersource(printerName, PaperSources);
          }

          for (int i = 0; i < PaperSources.Count; i++)
          {
            paperSource = PaperSources[i];

            if (paperSource?.RawKind == primaryTray)
            {
              PaperSources.RemoveAt(i);
              PaperSources.Insert(0, paperSource);

              break;
            }
          }

          _Cached_sPrinterName = printerName;
          _Cached_iPrimaryTray = primaryTray;
        }

        // A negative kind is first tried as its absolute value, so -259 matches a source with
        // RawKind 259 before the exact comparison below.
        if (paperSourceRawKind < 0)
          {
          foreach (PaperSource ps in PaperSources)
          {
            if (ps.RawKind == paperSourceRawKind * (-1))
              return ps;
          }
        }

        foreach (PaperSource ps in PaperSources)
        {
          if (ps.RawKind == paperSourceRawKind)
            return ps;
        }

        if (primaryTrayIfNotValid)
          if (PaperSources.Count > 0)
            return PaperSources[0]; //s'assurer au moins d'une source
          
          // Reached when primaryTrayIfNotValid is false or the list is empty.
          return null;
      }
    }

    /// <summary>
    /// Empties only the in-memory list, under the lock; the temp file is kept and used on the next
    /// lookup.
    /// </summary>
    public static void  ClearTrayList()
    {
      lock (lockObject)
        PaperSources.Clear();
    }
  }

}
