/*
 * Resets one item slot in the current user's registry. It takes the slot from -pos= and the key
 * from -key=, which defaults to Today, then reads the slot's LaunchPath. If that path is set, the
 * user is asked to confirm, and if it could not be read the slot is reset without asking. A reset
 * deletes the slot's bitmap next to the executable and writes placeholder values.
 */
using System;
using Microsoft.Win32;
using System.IO;
namespace DelApps
{
	class Program
	{
		static void Main(string[] args)
		{
			String APos = "";
			String AKey = "Today";
			for(int i = 0; i < args.Length; i++)
			{
				// A match at index 0 means a prefix, so "-pos=3" gives "3"; later arguments
				// override earlier ones.
				if(args[i].IndexOf("-pos=") == 0)
                {
					APos = args[i].Substring(5);
				}
				else if(args[i].IndexOf("-key=") == 0)
                {
					AKey = args[i].Substring(5);
				}
			}
			String AStartUp;
			AStartUp = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
			String ALaunchPath = "";
			Boolean AConfirm = false;
			try
            {
				ALaunchPath = Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\SELVILINApplicationManager\\"+AKey+"\\Items\\"+APos, "LaunchPath", null).ToString();
			}
			catch
            {
				// With a null default, Registry.GetValue returns null when the slot's key or its
				// LaunchPath does not exist, so ToString throws and the slot is reset without asking.
				AConfirm = true;
			}
			// A readable but empty LaunchPath leaves the slot untouched.
			if((ALaunchPath.Length > 0) && (System.Windows.Forms.MessageBox.Show("Вы действительно хотите очистить назначенную акцию на элемент?", "Очистка акции элемента", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes))
			{
				AConfirm = true;
            }
			if(AConfirm)
			{
				FileInfo AIconFile = new FileInfo(AStartUp + "\\i" + APos + ".bmp");
				if(AIconFile.Exists)
				{
					// Clearing attributes removes read-only, which would otherwise make Delete
					// fail.
					AIconFile.Attributes = 0;
					AIconFile.Delete();
				}
				// CreateSubKey opens the slot or creates it if missing.
				RegistryKey AReg = Registry.CurrentUser.CreateSubKey("SOFTWARE\\SELVILINApplicationManager\\"+AKey+"\\Items\\"+APos);
				AReg.SetValue("Name", "Добавить");
				AReg.SetValue("LaunchPath", "");
				AReg.SetValue("LaunchParms", "");
				AReg.SetValue("Image", "_empty");
				AReg.Flush();
				AReg.Close();
			}
		}
	}
}
