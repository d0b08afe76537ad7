/*
 * Numeric codes stored in a location's LocationStatus, and the inbound type codes.
 */
namespace DORDEBEX_Common.BasicEnum
{
    public enum LocationStatusEnum
    {
        Free = 0,
        InStock = 1
    }

    public enum InboundTypeEnum
    {
        TravyInbound = 1
    }
}
