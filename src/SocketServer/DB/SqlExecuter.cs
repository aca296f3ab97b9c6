/*
 * Runs SQL against a MySQL connection through one reusable command. A caller creates it on an open
 * connection and may call BeginTransaction. Then it sets CommandText and parameters, executes,
 * commits or rolls back, and calls Dispose. Command text is cleared after each execution, so it
 * must be set again before the next one.
 */
namespace SocketServer.DB
{
    using System;

    using MySql.Data.MySqlClient;

    internal class SqlExecuter
    {
        /// <summary>
        /// Created once from the connection. Nothing clears its parameter list, so parameters added
        /// for one statement stay on the command for the next.
        /// </summary>
        private MySqlCommand    cmndDB = null;
        private MySqlDataReader data   = null;

        private string m_commandText   = null;

        private MySqlTransaction transaction = null;

        /// <summary>
        /// Running total of rows changed by every ExecuteNonQuery on this instance; it is not reset
        /// between statements.
        /// </summary>
        private int m_affectedRecords = 0;

        public SqlExecuter(MySqlConnection conn)
        {
            cmndDB = conn.CreateCommand();
        }

        public string CommandText
        {
            get { return m_commandText; }
            set 
            {
                cmndDB.CommandText = value;
                m_commandText = value;
            }
        }

        public int AffectedRecords
        {
            get { return m_affectedRecords; }
        }

        public void AddParameter(string parameterName, object value)
        {
            cmndDB.Parameters.AddWithValue(parameterName, value);
        }

        public void BeginTransaction()
        {
            transaction = cmndDB.Connection.BeginTransaction();
            // Attaching the transaction to the command makes every later statement on this
            // instance run inside it.
            cmndDB.Transaction = transaction;
        }

        /// <summary>
        /// Commit throws if BeginTransaction was not called first.
        /// </summary>
        public void Commit() 
        {
            transaction.Commit();
        }

        /// <summary>
        /// Called from a catch block: when no transaction was begun, or the connection is lost, there
        /// is nothing to roll back, and that failure is ignored like those in Dispose.
        /// </summary>
        public void Rollback() 
        {
            try
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }
            }
            catch (Exception)
            {
            }
        }

        private void checkCommandText() 
        {
            if (String.IsNullOrEmpty(m_commandText))
            {
                throw new Exception("commandText is null");
            }
        }

        public int ExecuteNonQuery() 
        {
            // Throws when CommandText is null or empty, including when it was not set again after
            // the previous execution.
            checkCommandText();

            int affected = cmndDB.ExecuteNonQuery();
            m_affectedRecords += affected;
            m_commandText = null;

            return affected;
        }

        public MySqlDataReader ExecuteReader()
        {
            checkCommandText();

            // A reader left open by an earlier call is closed first, since a MySQL connection
            // allows one open reader at a time. A caller still holding that reader can no longer
            // read from it.
            DisposeData();
            data = cmndDB.ExecuteReader();
            m_commandText = null;
            return data;
        }

        public void Dispose()
        {
            DisposeData();

            try
            {
                if (cmndDB != null)
                {
                    cmndDB.Dispose();
                    cmndDB = null;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                    transaction = null;
                }
            }
            catch (Exception)
            {
            }

            m_commandText = null;
        }

        private void DisposeData()
        {
            try
            {
                if (data != null)
                {
                    data.Close();
                    data.Dispose();
                    data = null;
                }
            }
            catch (Exception)
            {
            }
        }

    }//end SqlExecuter

}
