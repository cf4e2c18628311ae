/*
 * Holds the connection settings a caller supplies; BaseType is NotSet (zero) until assigned, and
 * the password can be written but not read back.
 */
namespace evtarix.CommonTools
{
    public enum BaseTypeEnum : uint
    {
        NotSet = 0,
        Oracle = 1,
        SqlServer = 2,
        PostgreSQL = 3,
    };
    public interface IObdelixConnectionInfos
    {
        string DataSourceName { get; set; }
        string DataBaseName { get; set; }
        string UserID { get; set; }
        string Password { set; }
        BaseTypeEnum BaseType { get; set; }
    }
}
