using System.IO;
using Xunit;

namespace Backend.Tests.Programs
{
    public class MoveAppFolderTests
    {
        private static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void MovesTheFolderWithItsFiles()
        {
            string root = NewDir();
            string from = Path.Combine(root, "apps");
            Directory.CreateDirectory(from);
            File.WriteAllText(Path.Combine(from, "a.apk"), "apk");
            string to = Path.Combine(root, "moved");

            ProgramRunner.Run("MoveAppFolder", from, to);

            Assert.False(Directory.Exists(from));
            Assert.Equal("apk", File.ReadAllText(Path.Combine(to, "a.apk")));
        }

        [Fact]
        public void LeavesBothAloneWhenTheDestinationExistsOrAnArgumentIsMissing()
        {
            string root = NewDir();
            string from = Path.Combine(root, "apps");
            Directory.CreateDirectory(from);
            string to = Path.Combine(root, "existing");
            Directory.CreateDirectory(to);

            ProgramRunner.Run("MoveAppFolder", from, to);
            ProgramRunner.Run("MoveAppFolder", from);

            Assert.True(Directory.Exists(from));
            Assert.Empty(Directory.GetFileSystemEntries(to));
        }
    }
}
