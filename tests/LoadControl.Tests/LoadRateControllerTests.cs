using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using LC = global::LoadControl.LoadControl;

namespace LoadControl.Tests
{
    public class LoadRateControllerTests
    {
        /// <summary>
        /// A load control in manual mode on a 100 kbit/s interface, its sample made by the monitor. Its constructor
        /// needs the program's interface and the hidden strings, so the parts the rate rules read are set here.
        /// </summary>
        static LC ManualOwner()
        {
            LC owner = (LC)FormatterServices.GetUninitializedObject(typeof(LC));
            owner.AutomaticEnabled = false;
            owner.InterfaceSpeed = 100;
            owner.InterfaceName = "eth0";
            typeof(LC).GetField("automaticLoadControlBandwidths", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, new Hashtable());
            owner.Monitor = (NetworkMonitor)FormatterServices.GetUninitializedObject(typeof(NetworkMonitor));
            owner.Monitor.CreateInfo();
            return owner;
        }

        [Fact]
        public void ManualRatesRiseBelowTheInterfaceSpeedAndFallAboveTheFloor()
        {
            LC owner = ManualOwner();
            LoadRateController rates = new LoadRateController(owner);
            rates.SetPrimaryRate(90);
            rates.SetSecondaryRate(20);

            rates.RaiseRates(5);
            Assert.Equal(95f, owner.ManualUploadBandwidth);
            Assert.Equal(25f, owner.ManualDownloadBandwidth);
            // 95 + 5 would reach the interface speed; the download rate still rises
            rates.RaiseRates(5);
            Assert.Equal(95f, rates.GetPrimaryRate());
            Assert.Equal(30f, rates.GetSecondaryRate());

            rates.SetPrimaryRate(12);
            rates.LowerRates(5);
            Assert.Equal(7f, rates.GetPrimaryRate());
            Assert.Equal(25f, rates.GetSecondaryRate());
            // 7 - 5 would go below the floor
            rates.LowerRates(5);
            Assert.Equal(7f, owner.ManualUploadBandwidth);
            Assert.Equal(20f, owner.ManualDownloadBandwidth);

            // a rate above the interface speed is not taken
            rates.SetSecondaryRate(101);
            Assert.Equal(20f, rates.GetSecondaryRate());
        }

        [Fact]
        public void AutomaticModeLeavesTheManualRatesAlone()
        {
            LC owner = ManualOwner();
            LoadRateController rates = new LoadRateController(owner);
            rates.SetPrimaryRate(50);
            owner.AutomaticEnabled = true;

            rates.RaiseRates(5);
            rates.SetPrimaryRate(10);
            Assert.Equal(50f, rates.GetPrimaryRate());
        }
    }
}
