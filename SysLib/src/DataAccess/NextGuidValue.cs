using System;
using System.Data.Common;

using SysLib.Components;

namespace SysLib.DataAccess {
    /// <summary>
    /// 다음 Column의 키ID 값을 생성한다.
    /// </summary>
    public class NextGuidValue : GenerateMethod {

        /// <summary>
        /// 다음 Guid 값을 생성한다.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public override GenerateResult Generate(ConnectionManager manager, DbTransaction transaction) {
            // The GUID is made on the client and neither the manager nor the transaction is used,
            // so this succeeds without a connection.
            GenerateResult ret = new GenerateResult(Guid.NewGuid());
            return ret;
        }

        /// <summary>
        /// Generator 메소드 명을 가져온다.
        /// </summary>
        public static string GenerateMethodName {
            get {
                return GenerateMethod.NextGuid;
            }
        }

        public static GenerateMethod Create() {
            return new NextGuidValue();
        }
    }
}
