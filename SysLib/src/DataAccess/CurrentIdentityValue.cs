/*
 * Gets the current identity value of a table column. It asks the connection's configuration for
 * the SQL that selects the identity and runs that SQL as a scalar query. Any failure comes back
 * inside a GenerateResult rather than as a thrown exception.
 */
using System;
using System.Data.Common;

using SysLib.Components;

namespace SysLib.DataAccess {
    /// <summary>
    /// 현재 키의 Identity 값을 조회한다.
    /// </summary>
    public class CurrentIdentityValue : GenerateMethod {

        /// <summary>
        /// 현재 설정된 값의 Identity 값을 조회한다.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public override GenerateResult Generate(ConnectionManager manager, DbTransaction transaction) {
            GenerateResult ret = null;
            // A missing or disconnected manager becomes a failed result, so callers check
            // IsSuccess instead of catching.
            if (manager == null || !manager.IsConnected) {
                ret = new GenerateResult(new Exception("No connection assigned or connection is not connected."));
            } else {
                // The statement is built by the manager's configuration from the TableName and
                // ColumnName set on this instance, so its exact form is decided there.
                string sql = manager.Config.SelectIdentity(this.TableName, this.ColumnName);

                ExecuteResult<object> result = manager.ExecuteScalar(sql, transaction);

                // An exception carried by the scalar result turns into a failed result; otherwise
                // the scalar is wrapped as success.
                if (result.Exception != null) {
                    ret = new GenerateResult(result.Exception);
                } else {
                    ret = new GenerateResult(result.Result);
                }
            }

            return ret;
        }

        /// <summary>
        /// Generator 메소드 명을 가져온다.
        /// </summary>
        public static string GenerateMethodName {
            get {
                return GenerateMethod.Identity;
            }
        }

        public static GenerateMethod Create() {
            return new CurrentIdentityValue();
        }
    }
}
