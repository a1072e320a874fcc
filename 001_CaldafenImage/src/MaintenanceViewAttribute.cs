using System;
using System.Runtime.InteropServices;

namespace Caldafen.Image
{
    /// <summary>
    /// Whether a form shows the items meant for maintenance only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MaintenanceViewAttribute : Attribute
    {
        readonly bool isShown_;

        public MaintenanceViewAttribute([In] bool isShown)
        {
            isShown_ = isShown;
        }

        /// <summary>
        /// The flag that the form's class carries; false without one.
        /// </summary>
        public static bool ShowMaintenanceView([In] object form)
        {
            MaintenanceViewAttribute attribute = (MaintenanceViewAttribute)GetCustomAttribute(form.GetType(), typeof(MaintenanceViewAttribute));
            return attribute != null && attribute.isShown_;
        }
    }
}
