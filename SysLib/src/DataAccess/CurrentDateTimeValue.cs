using System;
using System.Data.Common;

using SysLib.Components;

namespace SysLib.DataAccess {
    /// <summary>
    /// DB 서버의 현재 시간을 조회하는 Generation 을 생성한다.
    /// </summary>
    public class CurrentDateTimeValue : GenerateMethod
    {
        /// <summary>
        /// DB 서버의 현재 시간을 조회한다.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public override GenerateResult Generate(ConnectionManager manager, DbTransaction transaction)
        {
            GenerateResult ret = null;
            // A missing or disconnected manager is reported in the result instead of being thrown.
            if (manager == null || !manager.IsConnected)
            {
                ret = new GenerateResult(new Exception("No connection assigned or connection is not connected."));
            }
            else
            {
                // The time comes from the database server through the manager within the given
                // transaction, not from the local clock.
                ret = new GenerateResult(manager.GetSystemDateTime(transaction));
            }

            return ret;
        }

        /// <summary>
        /// Generator 메소드 명을 가져온다.
        /// </summary>
        public static string GenerateMethodName
        {
            get
            {
                return GenerateMethod.SystemDate;
            }
        }

        public static GenerateMethod Create() {
            return new CurrentDateTimeValue();
        }
    }
}
