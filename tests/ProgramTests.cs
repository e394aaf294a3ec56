/*
 * Runs the DelApps program in-process against slot 7 of a Test profile under the current user's
 * registry and an icon file beside its assembly, then checks what is left. A timer answers any
 * form the program opens, and each expected string joins the icon's existence with the slot's
 * values.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
namespace DelApps.Tests
{
	public class ProgramTests
	{
		const String ASlot = "SOFTWARE\\SELVILINApplicationManager\\Test\\Items\\7";

		// Seeds slot 7 of the Test profile and its read-only icon, runs the program and answers
		// its question, if it asks, with AAnswer; returns whether the icon is left, then the slot's values.
		static String Run(String ALaunchPath, DialogResult AAnswer)
		{
			// Clears the slot first so no test sees values left by an earlier one; false means an
			// absent key is not an error.
			Registry.CurrentUser.DeleteSubKeyTree(ASlot, false);
			if(ALaunchPath != null)
			{
				Registry.CurrentUser.CreateSubKey(ASlot).SetValue("LaunchPath", ALaunchPath);
			}
			Assembly AProgram = Assembly.Load("DelApps");
			String AIcon = Path.Combine(Path.GetDirectoryName(AProgram.Location), "i7.bmp");
			// The icon is seeded empty and read-only, and only when it is absent.
			if(!File.Exists(AIcon))
			{
				File.WriteAllText(AIcon, "");
				File.SetAttributes(AIcon, FileAttributes.ReadOnly);
			}
			Timer ATimer = new Timer();
			// A Windows Forms timer ticks through the message loop, so this fires only while the
			// program pumps messages, such as during a modal dialog, which closes once
			// DialogResult is set.
			ATimer.Tick += delegate
			{
				if(Application.OpenForms.Count > 0)
				{
					Application.OpenForms[0].DialogResult = AAnswer;
				}
			};
			ATimer.Start();
			AProgram.EntryPoint.Invoke(null, new Object[] { new String[] { "-pos=7", "-key=Test" } });
			ATimer.Dispose();
			RegistryKey AReg = Registry.CurrentUser.OpenSubKey(ASlot);
			// Null registry values concatenate as empty text, so an unset Name gives
			// "True||C:\a.exe||".
			return File.Exists(AIcon) + "|" + AReg.GetValue("Name") + "|" + AReg.GetValue("LaunchPath") + "|" + AReg.GetValue("LaunchParms") + "|" + AReg.GetValue("Image");
		}

		[Fact]
		public void YesClearsAssignedSlotAndIcon()
		{
			Assert.Equal("False|Добавить|||_empty", Run("C:\\a.exe", DialogResult.Yes));
		}

		[Fact]
		public void NoKeepsAssignedSlotAndIcon()
		{
			Assert.Equal("True||C:\\a.exe||", Run("C:\\a.exe", DialogResult.No));
		}

		[Fact]
		public void MissingSlotIsResetWithoutAsking()
		{
			Assert.Equal("False|Добавить|||_empty", Run(null, DialogResult.No));
		}

		[Fact]
		public void EmptySlotIsLeftAloneWithoutAsking()
		{
			Assert.Equal("True||||", Run("", DialogResult.Yes));
		}
	}
}
