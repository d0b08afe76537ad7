/*
 * Codes of the locations to reset; the tests send two, and the second may be empty.
 */
namespace DORDEBEX_DTO.Basic
{
    public class InitializationLocationDTO
    {
        public List<string> LocationCodes { get; set; }
    }
}
