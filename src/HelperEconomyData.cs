namespace WindowsApplication1
{
    /// <summary>One zone's economy figures, filled by the zone economy and handed to its steps.</summary>
    public class HelperEconomyData
    {
        public int zoneId;
        public int regid;
        public int regtype;
        /// <summary>The zone's location slot, -1 when the zone has none.</summary>
        public int locNr = -1;
        /// <summary>The slot of the asset list: zone, x, y, protection level, damage, state and condition in columns 0, 3, 4, 5, 6, 8 and 11.</summary>
        public int slotAssets;
        /// <summary>The slot of the zone key list: zone, key name and value in columns 0, 1 and 2.</summary>
        public int slotZoneKeys;
        public int pop;
        public int worker;
        public int freeFolk;
        public int popHapiness;
        public int workerHapiness;
        public int atmosHazard;
        public int bioHazard;
        public int tempExposurePopLoss;
        public int tempExposureWorkerLoss;
        public int tempExposureFreeFolkLoss;
        public MapMatrix2 zones;
        public MapMatrix2 hexFreeFolk;
        public MapMatrix2 rad;
        public MapMatrix2 temperatures;
    }
}
