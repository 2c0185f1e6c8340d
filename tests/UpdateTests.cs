/*
 * Tests FileUpdateHelper and SysUpdate.FileUpdate, which bring a client folder in line with a
 * server folder. GetFile lists a folder into dic, keyed by path below its root. CheckFile compares
 * the server and client lists and sorts files into New and Upd groups. Files are then copied page
 * by page with GetFileData and WriteFileData, and the last page also sets the server's write time.
 * The end-to-end test serves a StandIn host whose Update folder is the server side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileUpdate;
using Reference.Implement;
using Xunit;

namespace Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// Fixed write time for the server files; because client files carry the same time,
        /// unchanged files drop out of CheckFile.
        /// </summary>
        static DateTime Time = new DateTime(2020, 1, 2, 3, 4, 5);

        static string NewDir()
        {
            string Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The Sub folder is created together with the temp folder, since tests write into it.
            Directory.CreateDirectory(Dir + "/Sub");
            return Dir;
        }

        static void Write(string FilePath, string Text, DateTime When)
        {
            File.WriteAllText(FilePath, Text);
            File.SetLastWriteTime(FilePath, When);
        }

        [Fact]
        public void UpdateBringsTheClientFolderToTheServersFilesAndTimes()
        {
            using (StandIn Srv = new StandIn())
            {
                Srv.Serve();
                string Server = Srv.Dir + "Update";
                Directory.CreateDirectory(Server + "/Forms");
                byte[] Big = new byte[600 * 1024];
                // The seeded Random gives the same bytes on every run.
                new Random(1).NextBytes(Big);
                File.WriteAllBytes(Server + "/a.bin", Big);
                File.SetLastWriteTime(Server + "/a.bin", Time);
                Write(Server + "/Forms/b.txt", "server", Time);
                Write(Server + "/c.txt", "same", Time);

                // The client folder lies under BaseDirectory, as FileUpdate's ClientPath says.
                string Base = AppDomain.CurrentDomain.BaseDirectory;
                // ClientPath is relative to BaseDirectory and starts with a slash unless
                // BaseDirectory already ends with one, so Base + ClientPath forms a single folder
                // path.
                string ClientPath = (Base.EndsWith("/") ? "" : "/") + Guid.NewGuid().ToString("N");
                string Client = Base + ClientPath;
                Directory.CreateDirectory(Client + "/Forms");
                // b.txt has the same size as the server's copy but a later time, so it counts as
                // changed; c.txt matches in both and is left out.
                Write(Client + "/Forms/b.txt", "client", Time.AddDays(1));
                Write(Client + "/c.txt", "same", Time);

                FileUpdateHelper Helper = new FileUpdateHelper();
                // Passing true fills PathC, which marks this list as the client's.
                Helper.GetFile(Client, Client, true);
                SysUpdate.FileUpdate Upd = new SysUpdate.FileUpdate(ClientPath);
                object Chk = Upd.CheckFile(Helper.dic);
                Upd.CalcTotal(Chk);
                // total sums the sizes of new and changed files: 614400 bytes of a.bin plus 6
                // bytes of b.txt.
                Assert.Equal(Big.Length + 6, Upd.total);
                // A round trip through JSON turns the returned object into typed groups.
                Dictionary<string, Dictionary<string, FileUpdateModel>> Lst = JsonHelper.DeserializeObject<Dictionary<string, Dictionary<string, FileUpdateModel>>>(JsonHelper.Serialize(Chk));
                Assert.Equal(new[] { "/a.bin" }, Lst["New"].Keys);
                Assert.Equal(new[] { "/Forms/b.txt" }, Lst["Upd"].Keys);
                foreach (FileUpdateModel F in Lst["New"].Values.Concat(Lst["Upd"].Values))
                {
                    // Update returns true while pages remain, so the loop advances Page until the
                    // file is complete.
                    while (Upd.Update(F))
                        F.Page++;
                }
                Assert.Equal(100, Upd.pct);
                foreach (string Name in new[] { "/a.bin", "/Forms/b.txt", "/c.txt" })
                {
                    Assert.Equal(File.ReadAllBytes(Server + Name), File.ReadAllBytes(Client + Name));
                    Assert.Equal(Time, File.GetLastWriteTime(Client + Name));
                }
            }
        }

        [Fact]
        public void GetFileKeysFilesAndFoldersBelowTheSourcePath()
        {
            string Dir = NewDir();
            Write(Dir + "/a.txt", "abc", Time);
            Write(Dir + "/Sub/b.txt", "b", Time);
            FileUpdateHelper Client = new FileUpdateHelper();
            Client.GetFile(Dir, Dir, true);
            // Keys are paths below the source root, with the root itself as the empty key; folders
            // are listed as well as files.
            Assert.Equal(new[] { "", "/Sub", "/Sub/b.txt", "/a.txt" }, Client.dic.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.True(Client.dic[""].IsDidc && Client.dic["/Sub"].IsDidc && !Client.dic["/a.txt"].IsDidc);
            FileUpdateModel B = Client.dic["/Sub/b.txt"];
            // SubPath is the key of the containing folder.
            Assert.Equal("/Sub", B.SubPath);
            Assert.Equal("", Client.dic["/a.txt"].SubPath);
            // With the third argument true, the root goes into PathC and PathS stays empty;
            // without it, the roles swap.
            Assert.Equal(Dir, B.PathC);
            Assert.Equal("", B.PathS);
            // The time is stored as text with seconds precision.
            Assert.Equal("2020-01-02 03:04:05", B.LastUpdateTime);
            Assert.Equal(3, Client.dic["/a.txt"].FileSize);

            FileUpdateHelper Server = new FileUpdateHelper();
            Server.GetFile(Dir, Dir);
            Assert.Equal(Dir, Server.dic["/Sub/b.txt"].PathS);
            Assert.Equal("", Server.dic["/Sub/b.txt"].PathC);
        }

        [Fact]
        public void CheckFileListsNewAndChangedFilesButNotFolders()
        {
            // M builds a model keyed by Key, setting only its size, time and folder flag.
            Func<string, long, string, bool, FileUpdateModel> M = (Key, Size, When, IsDir) => new FileUpdateModel(Key, "", "", "", Key, Size, When, 0) { IsDidc = IsDir };
            Dictionary<string, FileUpdateModel> S = new[] { M("/new", 1, "t", false), M("/size", 2, "t", false), M("/time", 1, "t2", false), M("/same", 1, "t", false), M("/dir", 0, "t", true) }.ToDictionary(m => m.Key);
            Dictionary<string, FileUpdateModel> C = new[] { M("/size", 3, "t", false), M("/time", 1, "t", false), M("/same", 1, "t", false) }.ToDictionary(m => m.Key);
            Dictionary<string, Dictionary<string, FileUpdateModel>> R = JsonHelper.DeserializeObject<Dictionary<string, Dictionary<string, FileUpdateModel>>>(JsonHelper.Serialize(new FileUpdateHelper().CheckFile(S, C)));
            // An entry only in S goes to New; an entry in both with a different size or time goes
            // to Upd; equal entries and folders are left out.
            Assert.Equal(new[] { "/new" }, R["New"].Keys);
            Assert.Equal(new[] { "/size", "/time" }, R["Upd"].Keys);
        }

        [Fact]
        public void FileDataIsReadAndWrittenPageByPage()
        {
            string Dir = NewDir();
            Write(Dir + "/f.bin", "0123456789", Time);
            Write(Dir + "/Sub/f.bin", "old", Time.AddDays(1));
            FileUpdateHelper Helper = new FileUpdateHelper();
            // The last argument acts as the page size here: 10 bytes are read as 4, 4, 2 and then
            // 0.
            FileUpdateModel F = new FileUpdateModel("/f.bin", Dir, Dir + "/Sub", "", "f.bin", 10, "2020-01-02 03:04:05", 4);
            List<int> Sizes = new List<int>();
            for (F.Page = 0; F.Page < 4; F.Page++)
            {
                Helper.GetFileData(F);
                Sizes.Add(F.RealSize);
                // WriteFileData returns true exactly when the page held bytes.
                Assert.Equal(F.RealSize > 0, Helper.WriteFileData(F, true));
                if (F.Page == 0)
                    Assert.Equal("0123", File.ReadAllText(Dir + "/Sub/f.bin"));
            }
            Assert.Equal(new[] { 4, 4, 2, 0 }, Sizes);
            Assert.Equal("", F.Data);
            Assert.Equal("0123456789", File.ReadAllText(Dir + "/Sub/f.bin"));
            // After the writes, the file holds all ten bytes and carries the server's time.
            Assert.Equal(Time, File.GetLastWriteTime(Dir + "/Sub/f.bin"));

            // An empty file has no page to write: it is still made anew, with the server's time.
            Write(Dir + "/Sub/e.txt", "old", Time.AddDays(1));
            FileUpdateModel E = Helper.GetFileData(new FileUpdateModel("/e.txt", Dir, Dir + "/Sub", "", "e.txt", 0, "2020-01-02 03:04:05", 4));
            // There are no bytes to write, so the result is false, yet the old text is gone.
            Assert.False(Helper.WriteFileData(E, true));
            Assert.Equal("", File.ReadAllText(Dir + "/Sub/e.txt"));
            Assert.Equal(Time, File.GetLastWriteTime(Dir + "/Sub/e.txt"));
        }
    }
}
