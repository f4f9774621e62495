using System;
using AutoCAD_ActiveX;
using Xunit;

namespace Tests
{
    public class ScriptingTests : IDisposable
    {
        /// <summary>
        /// CALLER and DATA are the two IObjectSafety option bits and can be combined with |.
        /// </summary>
        private const int CALLER = 1, DATA = 2, S_OK = 0;
        private const int E_FAIL = unchecked((int)0x80004005), E_NOINTERFACE = unchecked((int)0x80004002);
        private readonly SADIX control = new SADIX();

        private IObjectSafety Safety { get { return control; } }

        [Theory]
        [InlineData("00020400-0000-0000-C000-000000000046", CALLER)] // IDispatch
        [InlineData("A6EF9860-C720-11D0-9337-00A0C90DCAA9", CALLER)] // IDispatchEx
        [InlineData("0000010A-0000-0000-C000-000000000046", DATA)] // IPersistStorage
        [InlineData("00000109-0000-0000-C000-000000000046", DATA)] // IPersistStream
        [InlineData("37D84F60-42CB-11CE-8135-00AA004BB851", DATA)] // IPersistPropertyBag
        public void KnownInterfacesAreSafeForTheirOption(string iid, int option)
        {
            Guid riid = new Guid(iid);
            int supported = 0, enabled = 0;
            Assert.Equal(S_OK, Safety.GetInterfaceSafetyOptions(ref riid, ref supported, ref enabled));
            Assert.Equal(option, enabled);
            Assert.Equal(S_OK, Safety.SetInterfaceSafetyOptions(ref riid, option, option));
            // Each interface carries only its one option, so asking for both at once fails with
            // E_FAIL.
            Assert.Equal(E_FAIL, Safety.SetInterfaceSafetyOptions(ref riid, CALLER | DATA, CALLER | DATA));
        }

        [Fact]
        public void AnUnknownInterfaceIsRefused()
        {
            Guid riid = Guid.NewGuid();
            int supported = 0, enabled = 0;
            // Get and Set both give E_NOINTERFACE for an IID the control does not list.
            Assert.Equal(E_NOINTERFACE, Safety.GetInterfaceSafetyOptions(ref riid, ref supported, ref enabled));
            Assert.Equal(E_NOINTERFACE, Safety.SetInterfaceSafetyOptions(ref riid, CALLER, CALLER));
        }

        [Fact]
        public void SsAnswersTheSampleString()
        {
            Assert.Equal("11,22,63,74,85,86,7,8,9,183GmgAAAAAAAPh", control.ss());
        }

        public void Dispose()
        {
            control.Dispose();
        }
    }
}
