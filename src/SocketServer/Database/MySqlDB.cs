/*
 * Reads and writes the message tables over one MySqlConnection, opened in the constructor from the
 * MySQL settings in Common.config. Each method builds its SQL from DBSchema names, then runs it
 * inside lock(locking) so only one command uses the shared connection at a time. Commands go
 * through an SqlExecuter that is disposed on both the success and the error path. Reads return a
 * fallback on error (EMPTY_INT or null); writes run in a transaction and return rows affected, or
 * 0 after a rollback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using SocketServer.DB;
using static SocketServer.CommData.DataSource;

namespace SocketServer.Database
{

    public class MySqlDB
    {
        /// <summary>
        /// Shared by every method; it is created once and reused.
        /// </summary>
        private MySqlConnection conn;

        DBSchema dbSchema = DBSchema.Instance;
        private Object locking = new Object();

        public MySqlDB()
        {
            this.openConnection();
        }

        public void openConnection()
        {
            // Connects only when no connection object exists yet. After closeConnection, conn
            // stays set, so a later call does not reconnect.
            if (conn == null)
            {
                string ipAddress = PinPointWebService.Common.config.MysqlIpAddress;
                string user = PinPointWebService.Common.config.MysqlUserName;
                string password = PinPointWebService.Common.config.MysqlPassword;
                string database = PinPointWebService.Common.config.MysqlDatabase;

                // With pooling=false, closing the connection ends the server session rather than
                // returning it to a pool.
                string connstr = String.Format("server={0};user id={1}; password={2}; database={3}; pooling=false",
                    ipAddress, user, password, database);

                conn = new MySqlConnection(connstr);
                try
                {
                    // A failed Open propagates to the caller, so the constructor throws, and conn
                    // keeps the unopened object.
                    conn.Open();
                }
                catch (MySqlException ex)
                {
                    throw (ex);
                }
            }
        }

        public void closeConnection()
        {
            conn.Close();
        }

        /// <summary>
        /// Returns the lowest id in the message-out table; for ids 7, 8 and 12 it returns 7. It
        /// returns EMPTY_INT when the table is empty or the query fails.
        /// </summary>
        public int SelectFirstIdFromMessageOut()
        {
            int idFirst = PinPointWebService.Common.EMPTY_INT;
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(dbSchema.messageOutTable.COL_ID);
            sb.Append(" FROM ");
            sb.Append(dbSchema.messageOutTable.TableName);
            sb.Append(" ORDER BY ");
            sb.Append(dbSchema.messageOutTable.COL_ID);
            sb.Append(" LIMIT 1");

            lock (locking)
            {
                SqlExecuter mysql = null;
                try
                {
                    mysql = new SqlExecuter(conn);
                    mysql.CommandText = sb.ToString();
                    MySqlDataReader reader = mysql.ExecuteReader();
                    if (reader.Read())
                    {
                        // The cast needs the column to arrive as an Int32. Any other type throws,
                        // falls into the catch, and yields EMPTY_INT.
                        idFirst = (int)reader[dbSchema.messageOutTable.COL_ID.name];
                    }
                    mysql.Dispose();

                    return idFirst;
                }
                catch (Exception)
                {
                    if (mysql != null)
                        mysql.Dispose();
                    return idFirst;
                }
            }
        }

        /// <summary>
        /// Inserts one row holding the reference id and the text and returns the affected count (1
        /// on success). On any error it logs, rolls back and returns 0.
        /// </summary>
        public int InsertMessageIn(string message, int referenceId)
        {
            int result = 0;
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO " + dbSchema.messageInTable.TableName);
            sb.Append(" ( " + dbSchema.messageInTable.COL_REF_ID);
            sb.Append(", " + dbSchema.messageInTable.COL_MSG + ")");
            // Values are bound as ?-prefixed parameters rather than pasted into the SQL.
            sb.Append(" Values (?referenceId, ?msg)");

            lock (locking)
            {
                SqlExecuter mysql = null;
                try
                {
                    mysql = new SqlExecuter(conn);
                    mysql.CommandText = sb.ToString();
                    mysql.AddParameter("?referenceId", referenceId);
                    mysql.AddParameter("?msg", message);
                    mysql.BeginTransaction();
                    result = mysql.ExecuteNonQuery();
                    mysql.Commit();
                    mysql.Dispose();

                    return result;
                }
                catch (Exception e)
                {
                    PinPointWebService.Common.logError.Write(this, "InsertMessageIn()", e);
                    if (mysql != null)
                    {
                        mysql.Rollback();
                        mysql.Dispose();
                    }
                    return 0;
                }
            }
        }

        /// <summary>
        /// Inner-joins message-out rows to the driver file on driver = driver code, taking the MDT
        /// id as each message's vehicle code, so rows without a matching driver are left out. It
        /// returns up to limit rows with id &gt;= fromId in ascending id order; for ids 9, 10, 11,
        /// 15, 20 with fromId 10 and limit 3 it returns 10, 11 and 15. On error it returns null.
        /// </summary>
        public List<MessageOut> SelectMessageOutByRange(int fromId, int limit)
        {

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("msg." + dbSchema.messageOutTable.COL_ID);
            sb.Append(", ");
            sb.Append("msg." + dbSchema.messageOutTable.COL_DRIVER);
            sb.Append(", ");
            sb.Append("msg." + dbSchema.messageOutTable.COL_REF_ID);
            sb.Append(", ");
            sb.Append("msg." + dbSchema.messageOutTable.COL_MSG);
            sb.Append(", ");
            sb.Append("drv." + dbSchema.driverFileTable.COL_MDT_ID);
            sb.Append(" FROM ");
            sb.Append(dbSchema.messageOutTable.TableName);
            sb.Append(" msg");
            sb.Append(", ");
            sb.Append(dbSchema.driverFileTable.TableName);
            sb.Append(" drv");
            sb.Append(" WHERE ");
            sb.Append("msg." + dbSchema.messageOutTable.COL_DRIVER);
            sb.Append(" = ");
            sb.Append("drv." + dbSchema.driverFileTable.COL_DRIVER_CODE);
            sb.Append(" AND ");
            sb.Append(dbSchema.messageOutTable.COL_ID.name);
            sb.Append(" >= ?fromId ");
            sb.Append(" ORDER BY ");
            sb.Append(dbSchema.messageOutTable.COL_ID);
            sb.Append(" LIMIT ");
            // The limit is an int, so it is written straight into the SQL text.
            sb.Append(limit);

            lock (locking)
            {
                SqlExecuter mysql = null;
                try
                {
                    mysql = new SqlExecuter(conn);
                    mysql.CommandText = sb.ToString();
                    mysql.AddParameter("?fromId", fromId);
                    mysql.AddParameter("?toId", limit);
                    MySqlDataReader reader = mysql.ExecuteReader();

                    List<MessageOut> msgs = new List<MessageOut>();
                    while (reader.Read())
                    {

                        // Columns are cast directly. A NULL or differently typed value throws, and
                        // the whole call then returns null, discarding the rows already read.
                        int id = (int)reader[dbSchema.messageOutTable.COL_ID.name];
                        int refId = (int)reader[dbSchema.messageOutTable.COL_REF_ID.name];
                        int driver = (int)reader[dbSchema.messageOutTable.COL_DRIVER.name];
                        string message = (string)reader[dbSchema.messageOutTable.COL_MSG.name];
                        string vehicleMdt = (string)reader[dbSchema.driverFileTable.COL_MDT_ID.name];
                        MessageOut msgOut = new MessageOut(driver, vehicleMdt, message);
                        // RecordId keeps the table id so the row can be passed to
                        // deleteWsMessageOut.
                        msgOut.RecordId = id;
                        msgOut.ReferenceId = refId;

                        msgs.Add(msgOut);
                    }

                    mysql.Dispose();
                    return msgs;
                }
                catch (Exception ex)
                {
                    PinPointWebService.Common.logDebug.Write(ex.Message);
                    if (mysql != null)
                        mysql.Dispose();
                    return null;
                }
            }

        }

        // Deletes single record
        public int deleteWsMessageOut(int id)
        {
            // LIMIT 1 caps the delete at one row. It returns 1 when the id existed, and 0 when it
            // did not or when the delete failed and was rolled back.
            int result = 0;
            string sql = "DELETE FROM " + dbSchema.messageOutTable.TableName
                + " WHERE " + dbSchema.messageOutTable.COL_ID.name + " = ?id LIMIT 1";
            lock (locking)
            {
                SqlExecuter mysql = null;
                try
                {
                    mysql = new SqlExecuter(conn);
                    mysql.BeginTransaction();
                    mysql.CommandText = sql;
                    mysql.AddParameter("?id", id);
                    result = mysql.ExecuteNonQuery();
                    mysql.Commit();
                    mysql.Dispose();
                    return result;
                }
                catch (Exception)
                {
                    if (mysql != null)
                    {
                        mysql.Rollback();
                        mysql.Dispose();
                    }
                    return 0;
                }
            }
        }
    }


}
