namespace DataFileReader
{
    //Level of log information
    public enum LogLevel
    {
        /// <summary>
        /// NONE comes first, so it has value 0, the default of the enum.
        /// </summary>
        NONE,
        DEBUG,
        INFO,
        WARN,
        ERROR
    };
    
    public enum EquipmentType
    {
        DriverCard = 1,
        WorkshopCard = 2,
        ControlCard = 3
    };

    /// <summary>
    /// Used to specify whether the parameter is a size or reference to the following register
    /// </summary>
    public enum SizeAllocation
    {
        BYTE,
        WORD
    };

}
