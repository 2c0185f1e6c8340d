/*
 * Runs work on background threads and tracks them so they can be aborted when the form closes.
 * SyncLoad starts a thread and records it in tList, and the thread removes itself once its
 * delegate returns. SyncBack runs results on the UI thread. Every change to tList is made under a
 * lock on it.
 */
using SysModel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace SysBaseFrm
{
    /// <summary>
    /// 基础窗体
    /// </summary>
    public class BaseFrm : Form
    {
        /// <summary>
        /// 当前登录用户信息
        /// </summary>
        public LogInfo UserInfo;
        /// <summary>
        /// 阻塞线程列表
        /// </summary>
        public List<Thread> tList;
        /// <summary>
        /// 构造
        /// </summary>
        public BaseFrm()
        {
            tList = new List<Thread>();
            // Aborts every thread still listed when the form closes.
            this.FormClosed += (sender, e) =>
            {
                lock (tList)
                {
                    foreach (Thread thread in tList)
                    {
                        thread.Abort();
                    }
                }
            };
        }

        /// <summary>
        /// 同步方式加载
        /// </summary>
        /// <param name="Run"></param>
        /// <param name="Prms"></param>
        public void SyncLoad(Action<Object> Run, object Prms = null)
        {
            Thread t = new Thread((obj) =>
            {
                // Receives Prms as passed to Start; the removal below runs only if Run returns
                // without throwing.
                Run(obj);
                lock (tList)
                {
                    int i = tList.IndexOf(Thread.CurrentThread);
                    if (i > -1)
                    {
                        tList.RemoveAt(i);
                    }
                }
            });
            t.Start(Prms);
            lock (tList)
            {
                tList.Add(t);
            }
        }
        /// <summary>
        /// 回写处理
        /// </summary>
        /// <param name="CallBack"></param>
        /// <param name="Prms"></param>
        public void SyncBack(Action<Object> CallBack, Object Prms = null)
        {
            // Invoke runs CallBack on the form's UI thread with Prms and blocks the calling worker
            // until it finishes.
            this.Invoke(CallBack, Prms);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "BaseFrm";
            this.ResumeLayout(false);

        }
    }
}
