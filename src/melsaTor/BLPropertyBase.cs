namespace melsaTor
{
    /// <summary>
    /// What the views share: the attached light, and whether a daldebexBOX is connected.
    /// </summary>
    internal static class BLPropertyBase
    {
        internal static Busylight.BusylightDevice busylight = new Busylight.BusylightDevice();
        internal static bool PrineniaBoxConnected = false;
    }
}
