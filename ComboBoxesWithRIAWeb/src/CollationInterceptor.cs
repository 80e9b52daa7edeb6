namespace ComboBoxesWithRIA.Web
{
    using System.Data;
    using MySql.Data.MySqlClient;

    /// <summary>
    /// Named by the connection string's commandinterceptors option. MariaDB lists collations whose
    /// Id is NULL, and MySql.Data fails to read them when it opens a connection, so that one
    /// statement is answered without them.
    /// </summary>
    public class CollationInterceptor : BaseCommandInterceptor
    {
        public override bool ExecuteReader(string sql, CommandBehavior behavior, ref MySqlDataReader returnValue)
        {
            if (sql != "SHOW COLLATION")
            {
                return false;
            }
            returnValue = new MySqlCommand("SHOW COLLATION WHERE Id IS NOT NULL", this.ActiveConnection).ExecuteReader(behavior);
            return true;
        }
    }
}
