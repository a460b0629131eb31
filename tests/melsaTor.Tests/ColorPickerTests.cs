using melsaTor.Model;
using Xunit;

// The tests share the registry and BusylightManager's tables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace melsaTor.Tests
{
    public class ColorPickerTests
    {
        [Fact]
        public void SettingTheChannelsLightsTheLight()
        {
            var picker = new BLColor { newred = 10, newgreen = 55, newblue = 100 };

            var lit = BLPropertyBase.busylight.Color;
            Assert.Equal(new[] { 10, 55, 100 }, new[] { lit.RedRgbValue, lit.GreenRgbValue, lit.BlueRgbValue });
        }
    }
}
