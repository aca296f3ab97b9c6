/*
 * Describes database tables as objects. One DBSchema instance holds definitions for the
 * outgoing-message, incoming-message and driver-file tables, and each definition lists its
 * TableColumn objects in order. TableColumn renders a single column as a SQL definition fragment
 * such as "MDT_ID nvarchar(20)".
 */
using System.Collections.Generic;
using System.Text;
using System.Data.Common;

namespace SocketServer.DB
{
    class DBSchema
    {
        /// <summary>
        /// Created by the type initializer, which the runtime runs once before Instance is first
        /// read.
        /// </summary>
        static readonly DBSchema _instance = new DBSchema();

        // private singleton constructor        
        private DBSchema()
        {
            messageOutTable = new MessageOutTable();
            messageInTable = new MessageInTable();
            driverFileTable = new DriverFileTable();
        }

        public static DBSchema Instance
        {
            get
            {
                return _instance;
            }
        }

        #region Objects 
        /// <summary>
        /// Public and writable, so a caller can replace a table definition on the shared instance.
        /// </summary>
        public MessageOutTable messageOutTable;
        public MessageInTable messageInTable;
        public DriverFileTable driverFileTable;
        #endregion

        #region MyTableDef

        public class MyTable
        {
            /// <summary>
            /// Stays "" until a derived constructor sets the name.
            /// </summary>
            private string m_tableName = "";

            public MyTable()
            {
            }

            public string TableName
            {
                get { return m_tableName; }
                set { m_tableName = value; }
            }
        }
        #endregion

        #region DriverFileTable
        public class DriverFileTable : MyTable
        {
            /// <summary>
            /// Columns appear in the order they are added in the constructor.
            /// </summary>
            public List<TableColumn> columns = new List<TableColumn>();
            public List<string> constraints = new List<string>();

            public TableColumn COL_DRIVER_CODE;
            public TableColumn COL_MDT_ID;
            
            public DriverFileTable()
            {
                TableName = "drivfile";

                // Renders as "DRIVER_CODE integer NOT NULL".
                COL_DRIVER_CODE = new TableColumn("DRIVER_CODE", TableColumn.TYPE_INTEGER, "NOT NULL");
                // The length-only constructor leaves the constraint null, so this renders as
                // "MDT_ID nvarchar(20)".
                COL_MDT_ID = new TableColumn("MDT_ID", TableColumn.TYPE_NVARCHAR, 20);

                columns.Add(COL_DRIVER_CODE);
                columns.Add(COL_MDT_ID);
            }
        } 
        #endregion

        #region MessageInTable
        public class MessageInTable : MyTable
        {
            public List<TableColumn> columns = new List<TableColumn>();
            public List<string> constraints = new List<string>();

            public TableColumn COL_ID;
            public TableColumn COL_REF_ID;
            public TableColumn COL_MSG;
            
            public MessageInTable()
            {
                TableName = "ws_message_in";

                // These three render as "id integer NOT NULL", "ref_id integer" and "msg ntext".
                COL_ID = new TableColumn("id", TableColumn.TYPE_INTEGER, "NOT NULL");
                COL_REF_ID = new TableColumn("ref_id", TableColumn.TYPE_INTEGER);
                COL_MSG = new TableColumn("msg", TableColumn.TYPE_TEXT);

                columns.Add(COL_ID);
                columns.Add(COL_REF_ID);
                columns.Add(COL_MSG);
            }
        }
        #endregion

        #region MessageOutTable
        public class MessageOutTable : MyTable
        {
            public List<TableColumn> columns = new List<TableColumn>();
            public List<string> constraints = new List<string>();

            public TableColumn COL_ID;
            public TableColumn COL_REF_ID;
            public TableColumn COL_DRIVER;
            public TableColumn COL_MSG;
            
            public MessageOutTable()
            {
                TableName = "ws_message_out";

                COL_ID = new TableColumn("id", TableColumn.TYPE_INTEGER, "NOT NULL");
                COL_REF_ID = new TableColumn("ref_id", TableColumn.TYPE_INTEGER);
                // Unlike the other tables, this one also requires a driver value: "driver integer
                // NOT NULL".
                COL_DRIVER = new TableColumn("driver", TableColumn.TYPE_INTEGER,"NOT NULL");
                COL_MSG = new TableColumn("msg", TableColumn.TYPE_TEXT);

                columns.Add(COL_ID);
                columns.Add(COL_REF_ID);
                columns.Add(COL_DRIVER);
                columns.Add(COL_MSG);
            }
        }
        #endregion        

        #region Columns TableColumn
        public class TableColumn
        {
            public const string TYPE_NCHAR = "nchar";
            public const string TYPE_INTEGER = "integer";
            public const string TYPE_NVARCHAR = "nvarchar";
            /// <summary>
            /// TYPE_TEXT yields the SQL type ntext, not text.
            /// </summary>
            public const string TYPE_TEXT = "ntext";
            public const string TYPE_BIT = "bit";
            public const string TYPE_FLOAT = "float";
            public const string TYPE_DATETIME = "datetime";
            
            private string m_name = null;
            private string m_type = null;
            /// <summary>
            /// 0 means no length, so no "(n)" suffix is written.
            /// </summary>
            private int m_length = 0;
            private string m_constraint = null;

            public TableColumn(string name)
            {
                m_name = name;
                // The one-argument form uses "string", which is none of the TYPE_ constants, so it
                // renders as "name string".
                m_type = "string";
            }
            public TableColumn(string name, string type)
            {
                m_name = name;
                m_type = type;
            }

            public TableColumn(string name, string type, int length)
            {
                m_name = name;
                m_type = type;
                m_length = length;
            }

            public TableColumn(string name, string type, string constraint)
            {
                m_name = name;
                m_type = type;
                m_constraint = constraint;
            }

            public TableColumn(string name, string type, int length, string constraint)
            {
                m_name = name;
                m_type = type;
                m_length = length;
                m_constraint = constraint;
            }

            public string name
            {
                set { m_name = value; }
                get { return m_name; }
            }

            public string type
            {
                set { m_type = value; }
                get { return m_type; }
            }

            public string constraint
            {
                set { m_constraint = value; }
                get { return m_constraint; }
            }

            public int length
            {
                set { m_length = value; }
                get { return m_length; }
            }

            /// <summary>
            /// Reads the properties at call time, so setter changes made after construction show.
            /// Example: ("x", nvarchar, 20, "NOT NULL") gives "x nvarchar(20) NOT NULL"; a length
            /// of zero or below drops the parentheses, a null constraint adds nothing, and an empty
            /// constraint leaves a trailing space.
            /// </summary>
            public string getColumnDefinition()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(name);
                sb.Append(" ");
                sb.Append(type);
                if (length > 0)
                {
                    sb.Append("(");
                    sb.Append(length.ToString());
                    sb.Append(")");
                }

                if (constraint != null)
                {
                    sb.Append(" ");
                    sb.Append(constraint);
                }

                return sb.ToString();
            }

            /// <summary>
            /// Returns only the column name, so a column placed in string concatenation yields its
            /// name.
            /// </summary>
            public override string ToString()
            {
                return name;
            }
        }
    }
    #endregion
}
