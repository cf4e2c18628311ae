/*
 * Declares a COM interface for a report object, exposing its kind and name as read-write
 * properties that are each reached through a dispatch ID.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{

    [ComImport()]
    [Guid("7A21748B-446B-11D3-9333-00A0C9B82A37")]
    [TypeIdentifier()]
    public interface ISCRReportObject
    {

        /// <summary>
        /// Get and set share DispId 2; MethodImpl with InternalCall and Runtime tells the runtime
        /// to supply both accessors as COM calls, so they have no managed body.
        /// </summary>
        [DispId(2)]
        CrReportObjectKindEnum Kind
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(2)]
            get;

            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(2)]
            [param: In()]
            set;
        }

        [DispId(3)]
        string Name
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;

            // The setter marshals the managed string to a BSTR for the COM side, which matches the
            // BSTR marshaling on the getter's return.
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(3)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

    }

}
