/*
 * Shows any object's ToString text in a Windows Forms message box.
 */
using System;
using System.Windows.Forms;

namespace AnyMap.Utils.Debug
{
    public static class Messager
    {
        public static void Show(object Object)
        {
            MessageBox.Show(Object.ToString());
        }
    }
}
