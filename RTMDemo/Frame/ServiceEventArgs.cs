/*
 * Event arguments carrying one untyped result object from a completed service call, exposed
 * through a plain get/set property.
 */
using System;

namespace RTMDemo.Frame
{
    /// <summary>
    /// 执行服务的参数
    /// </summary>
    public class ServiceEventArgs : EventArgs
    {
        /// <summary>
        /// 执行服务完成后返回的结果
        /// </summary>
        private object result;

        public object Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
