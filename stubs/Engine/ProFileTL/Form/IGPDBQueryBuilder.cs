// Stand-in for the host tax engine: ProFileTL.Form.IGPDBQueryBuilder, the host's client-database query.
namespace ProFileTL.Form
{
    public interface IGPDBQueryBuilder
    {
        void SetSQLQuery(string query);
    }
}
