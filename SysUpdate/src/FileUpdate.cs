/*
 * Runs a client file update against a server. CheckFile sends the client's file list and gets back
 * the new and changed files. CalcTotal adds up their sizes into total and resets the byte counter.
 * Update is then called for each file, again and again, and each call fetches one page of up to
 * PageSize bytes and writes it locally. The counters now and pct carry over between calls, so
 * CalcTotal must run before the Update loop.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Windows.Forms;
using Reference.Implement;
using System.IO.Compression;
using FileUpdate;


namespace SysUpdate
{
    public class FileUpdate
    {
        public long total;
        private int now; //当前已更新的字节数
        public decimal pct;//更新进度的百分比
        private string ClientPath;

        /// <summary>
        /// 1024 * 256 = 262144 bytes (256 KiB) are requested per page.
        /// </summary>
        private int PageSize = 1024 * 256;

        public FileUpdate(string ClientPath)
        {
            this.ClientPath = ClientPath;
        }

        /// <summary>
        /// 进行客户端和服务端文件对比不一致的返回对照得出的更新文件
        /// </summary>
        /// <param name="dic">客户端生成的文件集合</param>
        public object CheckFile(Dictionary<string, FileUpdateModel> dic)
        {
            var ckF = new { ChkList = dic };
            ResultHelper r = JsonHelper.GetResult(ModuleBase.CrossCall(Reference.Implement.JsonHelper.CreateRequest("SYS_GetUpdateList", "", "", "", ckF)));

            Dictionary<string, FileUpdateModel> dicAdd = new Dictionary<string, FileUpdateModel>();
            Dictionary<string, FileUpdateModel> dicUpdate = new Dictionary<string, FileUpdateModel>();

            // When the call fails, both dictionaries stay empty rather than null, so callers can
            // still iterate New and Upd.
            if (r.IsSucc)
            {
                dynamic updFile = JsonHelper.DeserializeObject<object>(JsonHelper.GetJsonStrVal(r.JsonStr, "UpdFile", ""));
                dicAdd = JsonHelper.DeserializeObject<Dictionary<string, FileUpdateModel>>(Convert.ToString(updFile.New));

                dicUpdate = JsonHelper.DeserializeObject<Dictionary<string, FileUpdateModel>>(Convert.ToString(updFile.Upd));
            }

            return new { New = dicAdd, Upd = dicUpdate };
        }

        /// <summary>
        /// 计算下载的总长度
        /// </summary>
        public void CalcTotal(dynamic dc)
        {
            dynamic dicAdd = dc.New;
            dynamic dicUpdate = dc.Upd;

            // Resetting now here makes progress start from zero on every update run.
            now = 0;
            total = 0;
            foreach (var key in dicAdd.Keys)
            {
                total += dicAdd[key].FileSize;
            }

            foreach (var key in dicUpdate.Keys)
            {
                total += dicUpdate[key].FileSize;
            }
        }

        public bool Update(FileUpdateModel file)
        {
            file.PathC = AppDomain.CurrentDomain.BaseDirectory + ClientPath;
            file.PageSize = PageSize;
            // Data is cleared so the request sends no payload; the server's reply fills it with
            // the page content.
            file.Data = "";
            var reqToken = new { UpdFile = file };

            file = JsonHelper.DeserializeObject<FileUpdateModel>(JsonHelper.GetJsonStrVal(JsonHelper.GetResult(ModuleBase.CrossCall(Reference.Implement.JsonHelper.CreateRequest("SYS_UpdateFile", "", "", "", reqToken))).JsonStr, "UpdFile", ""));

            // 计算已经更新的字节数
            if (file.RealSize > 0)
            {
                now += file.RealSize;
                // For example, now = 131072 and total = 262144 gives 131072 * 100 / 262144 = 50.
                pct = Math.Round((decimal)now * 100 / total);
                // Capped so that pct never reports more than 100.
                pct = pct > 100 ? 100 : pct;
            }

            //更新文件
            FileUpdateHelper updateHelper = new FileUpdateHelper();
            try
            {
                updateHelper.WriteFileData(file, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;//写入失败时不再取这个文件的下一页
            }

            // True means this page carried data, so the same file should be requested again for
            // its next page; an empty Data ends that file.
            return file.Data != "";
        }
    }
}
