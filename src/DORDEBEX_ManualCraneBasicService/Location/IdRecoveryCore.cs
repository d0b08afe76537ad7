namespace DORDEBEX_ManualCraneBasicService.Location
{
    /// <summary>
    /// Keeps, per warehouse, roadway and area, the LocationIDs freed by deleted locations so that
    /// new locations reuse them, lowest first. In memory and thread-safe.
    /// </summary>
    public class IdRecoveryCore
    {
        public static IdRecoveryCore Instance { get; } = new IdRecoveryCore();

        readonly Dictionary<(int, string, string), SortedSet<int>> _released = new();

        public void Release(int warehouseId, string roadwayNo, string areaNo, int locationId)
        {
            lock (_released)
            {
                if (!_released.TryGetValue((warehouseId, roadwayNo, areaNo), out var ids))
                {
                    _released[(warehouseId, roadwayNo, areaNo)] = ids = new SortedSet<int>();
                }
                ids.Add(locationId);
            }
        }

        /// <summary>
        /// Hands out and forgets the lowest kept id of the group; 0 when none is kept.
        /// </summary>
        public int Rent(int warehouseId, string roadwayNo, string areaNo)
        {
            lock (_released)
            {
                if (!_released.TryGetValue((warehouseId, roadwayNo, areaNo), out var ids) || ids.Count == 0)
                {
                    return 0;
                }
                int id = ids.Min;
                ids.Remove(id);
                return id;
            }
        }
    }
}
