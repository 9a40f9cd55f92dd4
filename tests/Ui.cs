using System;
using System.Reflection;
using System.Windows.Forms;
using ChessApplication;

namespace ZalleTra.Tests
{
	/// <summary>
	/// Reaches the window's private members and answers its modal dialogs from a timer that ticks
	/// inside their message loop, so no test waits on a dialog.
	/// </summary>
	static class Ui
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, Any).Invoke(target, args);
		}

		public static object Click(ChessWindow window, string handler)
		{
			return Call(window, handler, null, EventArgs.Empty);
		}

		public static T Get<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, Any).GetValue(target);
		}

		public static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, Any).SetValue(target, value);
		}

		public static void WhenShown<T>(Action<T> answer) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && form.Visible)
					{
						timer.Stop();
						answer((T)form);
						return;
					}
				}
			};
			timer.Start();
		}

		public static void Press(Form form, string button)
		{
			((Button)form.Controls[button]).PerformClick();
		}
	}
}
