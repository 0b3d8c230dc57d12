using System;

using System.Drawing.Design;

using System.Windows.Forms;
using System.Windows.Forms.Design;

using SysLib.Design;
using SysLib.Utils;

namespace SysLib.DataAccess.Design
{
    /// <summary>
    /// หน้าที่ Class แสดง Control และ ตัวแก้ไข รายการ database ที่ connection ได้
    /// </summary>
    public class InformixDriverNameEditor : CustomDropDownPropertyEditor
    {
        /// <summary>
        /// กำหนดค่าคุณสมบัติ ต่างๆ เมื่อ editor  เปิด 
        /// </summary>
        /// <param name="editingInstance"></param>
        /// <param name="editor"></param>
        protected override void SetEditorProps(Object editingInstance, ListBox editor)
        {
            // clear old data from properties
            editor.Items.Clear();

            // add new data to properties
            string[] drivers = DataSourceUtils.GetDrivers();
            foreach (String driver in drivers)
            {
                // The match ignores case, so any driver whose name contains "informix" is listed.
                if (driver.ToLower().IndexOf("informix") >= 0)
                {
                    editor.Items.Add(driver);
                }
            }

            // ถ้าหาไม่เจอ ก็ถือเป็น บาง version ใช้ข้อกำหนดไม่เหมือนกัน จึงแสดงทั้งหมด
            if (editor.Items.Count <= 0)
            {
                foreach (String driver in drivers)
                {
                    editor.Items.Add(driver);
                }
            }
        }
    }
}
