/*
 * Holds one file or folder entry, its server and client roots and the page being moved, and builds
 * full paths by joining a root, SubPath and FileName with backslashes.
 */
namespace FileUpdate
{
    public class FileUpdateModel
    {
        /// <summary>
        /// Page starts at 0; GetFile passes PageSize 0, so PageSize must be set before paging.
        /// </summary>
        public FileUpdateModel(string Key, string PathS, string PathC, string SubPath, string FileName, long FileSize, string LastUpdateTime,int PageSize)
        {
            this.PathS = PathS;
            this.PathC = PathC;
            this.SubPath = SubPath;
            this.FileName = FileName;
            this.FileSize = FileSize;
            this.LastUpdateTime = LastUpdateTime;
            Page = 0;
            this.PageSize = PageSize;
            Data = "";
            RealSize = 0;
            IsDidc = false;
            this.Key = Key;
        }
        public string PathS, PathC,SubPath;
        public bool IsDidc;
        public string FileName;
        public long FileSize;
        public string LastUpdateTime;

        /// <summary>
        /// Page is the zero-based page index, PageSize the bytes per page, and RealSize the bytes
        /// that Data holds.
        /// </summary>
        public int Page, PageSize, RealSize;//RealSize 实际大小
        public string Data;

        public string Key;

        //获取服务端文件全路径
        public string GetFilePathS()
        {
            return GetPathS() + "\\" + FileName;
        }
        //获取客户端文件全路径
        public string GetFilePathC()
        {
            return GetPathC() + "\\" + FileName;
        }
        //获取服务端文件所在目录
        public string GetPathS()
        {
            return PathS + "\\" + SubPath;
        }
        //获取客户端文件所在目录
        public string GetPathC()
        {
            return PathC + "\\" + SubPath;
        }
        /// <summary>
        /// Fills PathC only when it is empty, so a root already set by GetFile is kept.
        /// </summary>
        public void SetPathC(string Path)
        {
            PathC = PathC == "" ? Path : PathC;
        }
        public void SetPathS(string Path)
        {
            PathS = PathS == "" ? Path : PathS;
        }
    }
}
