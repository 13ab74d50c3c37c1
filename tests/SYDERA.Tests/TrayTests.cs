using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SYDERA.Tests
{
    /// <summary>
    /// The program's tray icon (SYDERA.NotifyIcon, loaded from the program as built) in the notification area stand-in:
    /// a click on the icon and on its balloon comes back to the program as the tray's callback. Clicks are made with
    /// xdotool on the icon's own window (found by this process's id).
    /// </summary>
    public class TrayTests
    {
        static void Xdotool(string args)
        {
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
            {
                bool done = xdotool.WaitForExit(30000);
                if (!done)
                    xdotool.Kill();
                Assert.True(done && xdotool.ExitCode == 0, "xdotool " + args);
            }
        }

        static void Click(string window)
        {
            Xdotool("search --sync --all --onlyvisible --pid " + Process.GetCurrentProcess().Id + " --name \"^" + window
                + "$\" windowraise %1 mousemove --sync --window %1 8 8 click 1");
        }

        static void PumpUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition() && DateTime.Now < end)
                Application.DoEvents();
            Assert.True(condition(), "timed out");
        }

        [Fact]
        public void ClicksOnTheIconAndItsBalloonReachTheProgram()
        {
            Type type = Assembly.LoadFrom(StartTests.Exe).GetType("SYDERA.NotifyIcon");
            using (Component icon = (Component)Activator.CreateInstance(type))
            {
                MouseButtons clicked = MouseButtons.None;
                int clicks = 0;
                bool balloonClicked = false;
                EventHandler onClick = (sender, e) => { clicks++; clicked = ((MouseEventArgs)e).Button; };
                Action<object> onBalloonClick = sender => balloonClicked = true;
                EventInfo click = type.GetEvent("Click"), balloonClick = type.GetEvent("BalloonClick");
                click.AddEventHandler(icon, Delegate.CreateDelegate(click.EventHandlerType, onClick.Target, onClick.Method));
                balloonClick.AddEventHandler(icon, Delegate.CreateDelegate(balloonClick.EventHandlerType, onBalloonClick.Target, onBalloonClick.Method));
                type.GetProperty("Icon").SetValue(icon, SystemIcons.Application);
                type.GetProperty("Visible").SetValue(icon, true);

                Click("notification area");
                PumpUntil(() => clicked == MouseButtons.Left);
                // the press and the release of one click make one Click
                Assert.Equal(1, clicks);

                type.GetMethod("ShowBalloon").Invoke(icon, new object[] { Enum.ToObject(type.GetNestedType("EBalloonIcon"), 1), "text", "title", 10000 });
                Click("notification balloon");
                PumpUntil(() => balloonClicked);
            }
        }
    }
}
