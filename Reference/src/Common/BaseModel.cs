/*
 * Declares an empty public class that has only a parameterless constructor, so it holds no state
 * and defines no behaviour of its own.
 */
using System.Collections.Concurrent;
using System.Net.Sockets;//网络协议 
using System.Text;//编码
using System.Threading;//线程
using System.IO;//文件流
using System.Data;//DataTable using System.Security.Cryptography; //加密 using System.Reflection; //动态加载
using System.Diagnostics;//启动程序

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;//HttpUtility

namespace Reference.Common {
    public class BaseModel {

        public BaseModel() {

        }
    }
}
