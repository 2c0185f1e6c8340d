/*
 * Walks a folder tree into a map of relative keys to file and folder entries, compares a server
 * map with a client map, and copies file contents page by page as base64 text. GetFile fills dic,
 * and CheckFile takes two such maps and returns the files the client lacks or holds in another
 * version. Each selected file then goes through GetFileData on the source side and WriteFileData
 * on the target side, one page per call. Pages must be written in order from page 0, since page 0
 * deletes the old file and later pages append.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace FileUpdate
{
    public class FileUpdateHelper
    {
        public Dictionary<string, FileUpdateModel> dic = new Dictionary<string, FileUpdateModel>();

        //获取path文件夹中所有文件，SrcPath代表替换掉的前缀
        public void GetFile(string SrcPath, string Path, bool IsClient=false, bool AddRoot=true)
        {
            // The prefix becomes the client root or the server root, depending on IsClient; the
            // other root stays empty until SetPathC or SetPathS fills it.
            string PathC = IsClient ? SrcPath : "";
            string PathS = IsClient ? "" : SrcPath;
            // Recursive calls pass AddRoot false, so the root entry under key "" is added once;
            // dic.Add throws on a duplicate key.
            if(AddRoot)
            {
                var root = new DirectoryInfo(Path);
                var fs = new FileUpdateModel("", PathS, PathC, "", root.Name, 0, root.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"), 0);
                fs.IsDidc = true;
                dic.Add("", fs);
            }
            var fis = Directory.GetFiles(Path).ToList();
            for (int i = 0; i < fis.Count; i++)
            {
                var fi = new FileInfo(fis[i]);
                // Replace removes every occurrence of SrcPath, e.g. SrcPath "C:\app" and
                // "C:\app\bin\a.dll" give the key "\bin\a.dll".
                var Key = fi.FullName.Replace(SrcPath, "");
                var SubPath = Path.Replace(SrcPath, "");
                var fs = new FileUpdateModel(Key, PathS, PathC, SubPath, fi.Name, fi.Length, fi.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"), 0);
                dic.Add(Key, fs);
            }
            var dis = Directory.GetDirectories(Path).ToList();
            for (int i = 0; i < dis.Count; i++)
            {
                var di = new DirectoryInfo(dis[i]);
                var Key = di.FullName.Replace(SrcPath, "");
                var SubPath = Path.Replace(SrcPath, "");
                var fs = new FileUpdateModel(Key, PathS, PathC, SubPath, di.Name, 0, di.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"), 0);
                fs.IsDidc = true;
                dic.Add(Key, fs);
                // Recursion lists each subfolder's files and folders under the same SrcPath, so
                // all keys stay relative to one root.
                GetFile(SrcPath, dis[i], IsClient, false);
            }
        }

        /// <summary>
        /// Folders are skipped. Server files missing on the client go to New, and files whose time
        /// string or size differ go to Upd. Files found only on the client are ignored.
        /// </summary>
        public object CheckFile(Dictionary<string, FileUpdateModel> dicServer, Dictionary<string, FileUpdateModel> dicClient)
        {
            Dictionary<string, FileUpdateModel> dicAdd = new Dictionary<string, FileUpdateModel>();
            Dictionary<string, FileUpdateModel> dicUpdate = new Dictionary<string, FileUpdateModel>();
            foreach (string ks in dicServer.Keys)
            {
                if (dicServer[ks].IsDidc) continue;
                if (!dicClient.ContainsKey(ks)) dicAdd.Add(ks, dicServer[ks]);
                else
                {
                    FileUpdateModel fs = dicServer[ks];
                    FileUpdateModel fc = dicClient[ks];
                    if (fs.LastUpdateTime != fc.LastUpdateTime || fs.FileSize != fc.FileSize)
                        dicUpdate.Add(ks, dicServer[ks]);
                }
            }
            return new { New = dicAdd, Upd = dicUpdate };
        }


        /// <summary>
        /// Returns "" instead of throwing when conversion fails.
        /// </summary>
        public string EncodeBase64(byte[] buf)
        {
            string ss = "";
            try
            {
                ss = Convert.ToBase64String(buf);
            }
            catch { }
            return ss;
        }
        /// <summary>
        /// Returns null instead of throwing when the text is not valid base64.
        /// </summary>
        public Byte[] DecodeBase64(string buf)
        {
            byte[] ss = null;
            try
            {
                ss = Convert.FromBase64String(buf);
            }
            catch { }
            return ss;
        }

        //获取文件内容
        public FileUpdateModel GetFileData(FileUpdateModel file, bool IsClient = false)
        {
            // Byte offset of the page, e.g. Page 2 and PageSize 4096 give 8192; a 10000-byte file
            // then yields RealSize 1808.
            int cs = file.Page * file.PageSize;
            file.Data = "";
            file.RealSize = 0;
            if (file.FileSize > cs)
            {
                byte[] buf = new byte[file.PageSize];

                var sr = IsClient ? file.GetFilePathC() : file.GetFilePathS();
                var fs = File.Open(sr, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                fs.Seek(cs, SeekOrigin.Begin);
                file.RealSize = fs.Read(buf, 0, file.PageSize);
                fs.Close();
                // The whole buffer is encoded even when RealSize is smaller, so the writer must
                // trim to RealSize.
                file.Data = EncodeBase64(buf);
            }
            return file;
        }
        //写入文件内容
        public bool WriteFileData(FileUpdateModel file, bool IsClient = false)
        {
            var drr = IsClient? file.GetPathC(): file.GetPathS();
            if (!Directory.Exists(drr)) Directory.CreateDirectory(drr);

            var sr = IsClient ? file.GetFilePathC() : file.GetFilePathS();
            // Deleting on page 0 lets the appended pages rebuild the file from empty.
            if (file.Page == 0 && File.Exists(sr)) File.Delete(sr);

            if (file.RealSize > 0)
            {
                var buf = DecodeBase64(file.Data);

                var fs = File.Open(sr, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                fs.Write(buf, 0, file.RealSize);
                fs.Close();
            }
            else
            {
                // 空文件没有内容页，第 0 页删除后在这里重新建立
                if (!File.Exists(sr)) File.Create(sr).Close();
                var fi = new FileInfo(sr);
                // Stamping the source time, at second precision from its string, makes a later
                // CheckFile find the time strings equal.
                fi.LastWriteTime = DateTime.Parse(file.LastUpdateTime);
            }
            // True while a page carried data; false marks the call past the end of the file.
            return file.Data != "";
        }
    }
}
