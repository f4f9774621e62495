namespace AutoCAD_ActiveX
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    //IObjectSafety接口，用以设置该浏览器控件安全可用，必须实现该接口才可用
    [ComImport]
    [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as an int rather than turning failure codes into
        /// exceptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(ref Guid riid, [MarshalAs(UnmanagedType.U4)] ref int pdwSupportedOptions, [MarshalAs(UnmanagedType.U4)] ref int pdwEnabledOptions);

        /// <summary>
        /// The mask and enabled values are bit flags, marshaled as unsigned 32-bit DWORDs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(ref Guid riid, [MarshalAs(UnmanagedType.U4)] int dwOptionSetMask, [MarshalAs(UnmanagedType.U4)] int dwEnabledOptions);
    }
}
