using System;
using System.Reflection;
using System.Windows.Forms;
using AlraVia.Features;
using AlraVia.Managers;
using Reason.rsEngine;
using Xunit;
using P = AlraVia.Program;

namespace AlraVia.Tests.Program
{
    [Collection(Sandbox.Collection)]
    public class RulesTests
    {
        public RulesTests()
        {
            Sandbox.Reset();
        }

        [Fact]
        public void ArgumentsMatchByPrefixIgnoringCaseAndTheirValueIsTheRest()
        {
            string[] args = { "/SHOW=/home/user/file.exe", "/ScanNow" };
            Assert.True(P.containsArgument(AlraviaArguments.SCAN_NOW, args));
            Assert.Equal("/home/user/file.exe", P.getArgumentValue(AlraviaArguments.SHOW, args));
            Assert.False(P.containsArgument(AlraviaArguments.SCHEDULED_SCAN, args));
            Assert.Equal("", P.getArgumentValue(AlraviaArguments.BUY_NOW, args));
            Assert.Equal("", P.getArgumentValue("/start", new[] { "/start=x" }));
            Assert.False(P.containsArgument(AlraviaArguments.SHOW, null));
        }

        [Fact]
        public void AScheduledScanRunsOnlyMoreThan20HoursAfterTheLast()
        {
            DateTime now = new DateTime(2024, 3, 2, 3, 0, 0);
            Assert.True(P.IsScheduledScanDue(0, now));
            Assert.True(P.IsScheduledScanDue(9, now));
            Assert.False(P.IsScheduledScanDue(now.AddHours(-19).Ticks, now));
            Assert.True(P.IsScheduledScanDue(now.AddHours(-21).Ticks, now));
            Assert.False(P.IsScheduledScanDue(now.AddHours(2).Ticks, now));
        }

        [Fact]
        public void TheHoldOnProtectionEndsOnlyOnceItsTimeHasPassed()
        {
            DateTime now = DateTime.Now;
            P.DelayRTP = now.AddMinutes(10).Ticks;
            Assert.False(TasksManager.endDelayRTP(now));
            Assert.NotEqual(0, P.DelayRTP);
            Assert.True(TasksManager.endDelayRTP(now.AddMinutes(11)));
            Assert.Equal(0, P.DelayRTP);
            Assert.True(ProtectionManagerClient.RunAsClient);
            Assert.False(TasksManager.endDelayRTP(now.AddMinutes(12)));
        }

        [Fact]
        public void TheWindowOpensOnHomeAndComesBackFromTheTrayOrAnotherStart()
        {
            frmMain window = new frmMain(frmMain.Features.Home, null, true, false);
            P.ofrmMain = window;
            try
            {
                window.Show();
                Application.DoEvents();
                Assert.Equal(frmMain.Features.Home, window.LoadedFeature);
                Assert.IsType<ctlFeature_Home>(Control(window, "panelFeature").Controls[0]);

                window.Hide();
                Invoke(window, "menuNotifyOpen_Click");
                Assert.True(window.Visible);

                window.Hide();
                P.RunInstanceCommand(P.INSTANCE_COMMAND_SHOW);
                Assert.True(window.Visible);

                Invoke(window, "navHome_Click");
                Assert.Equal(frmMain.Features.Home, window.LoadedFeature);
                Assert.True(window.Visible);
            }
            finally
            {
                P.ofrmMain = null;
                window.Dispose();
            }
        }

        private static Control Control(Form form, string field)
        {
            return (Control)typeof(frmMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Invoke(Form form, string handler)
        {
            typeof(frmMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }
    }
}
