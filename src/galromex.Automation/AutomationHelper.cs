/*
 * Base for automation helpers: keeps the last failure message for GetLastError and offers a COM
 * release helper for subclasses.
 */
using Microsoft.Office.Interop.Excel;

using System.Runtime.InteropServices;

namespace galromex.Automation
{
    public class AutomationHelper
    {
        #region ------------------------------------ 멤버 변수 -----------------------------------

        protected string error_message = string.Empty;

        #endregion

        #region -------------------------- 생성자 및 내부 함수 ---------------------------

        public AutomationHelper()
        {
        }

        public string GetLastError()
        {
            return error_message;
        }
        #endregion

        #region ------------------------------------ 맴버 함수 -----------------------------------
        /// <summary>
        /// Skips null so it can be called on objects that were never obtained; otherwise
        /// Marshal.ReleaseComObject drops one reference from the runtime wrapper.
        /// </summary>
        protected void ReleaseCOM(object obj)
        {
            if (obj != null)
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
        }

        #endregion
    }
}
