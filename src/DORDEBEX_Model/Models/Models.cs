/*
 * Entity classes for the warehouse tables. Every table class has an int ID key, which the
 * repository delete filters on by name. The master-data classes take creation and change stamps
 * from BaseEntity. Posted form keys map onto these property names when models are built from
 * dictionaries.
 */
namespace DORDEBEX_Model.Models
{
    /// <summary>
    /// Who created and last changed a master-data row, and when.
    /// </summary>
    public class BaseEntity
    {
        public DateTime CreateDate { get; set; }
        public string CreateUser { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUser { get; set; }
    }

    public class Dt_Equipment : BaseEntity
    {
        public int ID { get; set; }
        public string EquipmentCode { get; set; }
        public string EquipmentName { get; set; }
    }

    public class Dt_MaterielInfo : BaseEntity
    {
        public int ID { get; set; }
        public string MaterielCode { get; set; }
        public string MaterielName { get; set; }
        public bool IsLock { get; set; }
    }

    public class Dt_MaterialType
    {
        public int ID { get; set; }
        public string MaterialTypeName { get; set; }
    }

    public class Dt_RoadwayInfo : BaseEntity
    {
        public int ID { get; set; }
        public string RoadwayNo { get; set; }
        public bool IsLock { get; set; }
    }

    public class Dt_Warehouse : BaseEntity
    {
        public int ID { get; set; }
        public string WarehouseCode { get; set; }
        public string WarehouseName { get; set; }
        public bool IsLock { get; set; }
    }

    public class Dt_LocationInfo : BaseEntity
    {
        public int ID { get; set; }
        public string LocationCode { get; set; }
        public int WarehouseId { get; set; }
        public string RoadwayNo { get; set; }
        public string AreaNo { get; set; }
        /// <summary>
        /// An order number within a warehouse, roadway and area group, separate from ID. Assignment
        /// walks it in ascending order, and numbers freed by deletes are reused lowest first.
        /// </summary>
        public int LocationID { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public int Floor { get; set; }
        public int Depth { get; set; }
        /// <summary>
        /// The number of depth slots; the tests use 1 for single, 2 for double-deep and 3 for
        /// triple-deep.
        /// </summary>
        public int? MaxDepth { get; set; }
        public int BackSecond { get; set; }
        /// <summary>
        /// Holds a LocationStatusEnum value: 0 is Free and 1 is InStock.
        /// </summary>
        public int LocationStatus { get; set; }
        /// <summary>
        /// Assignment passes over locked locations even when they are Free.
        /// </summary>
        public bool IsLock { get; set; }
    }

    /// <summary>
    /// An inbound station and the fixed location its tray inbounds go to.
    /// </summary>
    public class Dt_StationInfo
    {
        public int ID { get; set; }
        public string StationCode { get; set; }
        /// <summary>
        /// This may be null; a tray inbound at such a station then assigns nothing.
        /// </summary>
        public string LocationCode { get; set; }
    }
}
