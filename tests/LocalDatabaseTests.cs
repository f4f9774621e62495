using System.IO;
using Xunit;

namespace Tests
{
    public class LocalDatabaseTests : Folder
    {
        public LocalDatabaseTests()
        {
            // Two profiles of class '1' and one of class '2'; the expected lists and values below
            // come from these three rows.
            Control.SetSqldata("insert into LZXC values('1','S-100','10','11','12','13','14','15','16','17','steel','w','c')");
            Control.SetSqldata("insert into LZXC values('1','S-120','20','21','22','23','24','25','26','27','steel','w','c')");
            Control.SetSqldata("insert into LZXC values('2','A-80','30','31','32','33','34','35','36','37','aluminium','w','c')");
        }

        [Fact]
        public void LocalCmboxNamesTheMullionsOfTheMaterial()
        {
            // Q235 and Q345 both give the class '1' profiles in insertion order, and 6063-T5 gives
            // class '2'. A type with no rows gives an empty string.
            Assert.Equal("S-100,S-120", Control.localCmbox("LZ", "Q235"));
            Assert.Equal("S-100,S-120", Control.localCmbox("LZ", "Q345"));
            Assert.Equal("A-80", Control.localCmbox("LZ", "6063-T5"));
            Assert.Equal("", Control.localCmbox("HL", "Q235"));
        }

        [Fact]
        public void LocalDataAnswersTheNineValuesOfAProfile()
        {
            Assert.Equal("A-80,30,31,32,33,34,35,36,37", Control.localData("LZ", "A-80"));
            Assert.Equal("", Control.localData("LZ", "none"));
        }

        [Fact]
        public void TheDatabaseIsFoundFromAnyWorkingDirectory()
        {
            // This runs from the temp folder, so the database is not found relative to the working
            // directory.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Assert.Equal("A-80", Control.localCmbox("LZ", "6063-T5"));
        }

        [Fact]
        public void GetSqldataAnswersTheColumnAsked()
        {
            // Index 1 picks dxd_wx1, the second selected column, which holds '12' and '22' in the
            // two class '1' rows.
            Assert.Equal(new[] { "12", "22" }, Control.GetSqldata("select dxd_dh, dxd_wx1 from LZXC where dxd_id='1'", 1));
        }
    }
}
