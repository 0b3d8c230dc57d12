using System;
using System.Data.Common;

using SysLib.Components;

namespace SysLib.DataAccess {
    /// <summary>
    /// Generates the next key as the largest value so far plus one, counted within the other key
    /// columns' values when the key is compound.
    /// </summary>
    public class NextMaxValue : GenerateMethod {
        private string[] _compoundKeyNames = null;
        private string[] _columnKeyValues = null;

        /// <summary>
        /// Names of the other key columns.
        /// </summary>
        public string[] CompoundKeyNames {
            get { return _compoundKeyNames; }
            set { _compoundKeyNames = value; }
        }

        /// <summary>
        /// SQL literals of the other key columns' values, in the order of CompoundKeyNames.
        /// </summary>
        public string[] ColumnKeyValues {
            get { return _columnKeyValues; }
            set { _columnKeyValues = value; }
        }

        /// <summary>
        /// Returns the largest value plus one, or 1 when there is none yet.
        /// </summary>
        public override GenerateResult Generate(ConnectionManager manager, DbTransaction transaction) {
            if (manager == null || !manager.IsConnected) {
                return new GenerateResult(new Exception("No connection assigned or connection is not connected."));
            }

            string sql = manager.Config.SelectMax(this.TableName, _compoundKeyNames, _columnKeyValues, this.ColumnName, "");
            ExecuteResult<object> result = manager.ExecuteScalar(sql, transaction);
            if (result.Exception != null) {
                return new GenerateResult(result.Exception);
            }
            if (result.Result == null || result.Result == DBNull.Value) {
                return new GenerateResult(1);
            }
            return new GenerateResult(Convert.ToDecimal(result.Result) + 1);
        }

        /// <summary>
        /// Generator method name.
        /// </summary>
        public static string GenerateMethodName {
            get {
                return GenerateMethod.NextMax;
            }
        }

        public static GenerateMethod Create() {
            return new NextMaxValue();
        }
    }
}
