/*
 * Splits a SQL script into sections at terminator strings and runs each section through the
 * inherited ExecuteNonQuery or Query, recording the outcome on the section itself. Every RunScript
 * overload funnels into the four-argument form, which defaults to a null transaction and the
 * terminators "GO" and "/". Each processed section is marked executed, with a success flag, a
 * message and a result. The result is the integer from ExecuteNonQuery or -1 for commands, and a
 * DataTable or null for queries and procedures. The section list goes back to the caller for
 * inspection.
 */
using System;
using System.Collections.Generic;
using SysLib.DataAccess.Common;
using System.Data.Common;
using SysLib.DataAccess;
using System.Data;

namespace SysLib.DataAccess.Common {
    /// <summary>
    /// DB script execution base.
    /// </summary>
    public abstract class AbstractDbScriptAccessBase : AbstractDbCommandAccessBase {
        
        /// <summary>
        /// Constructor
        /// </summary>
        public AbstractDbScriptAccessBase() {

        }

        /// <summary>
        /// Deconstructor.
        /// </summary>
        ~AbstractDbScriptAccessBase() {
            // Disconnects on finalization, as the ConnectionManagerBase and ConnectionManager
            // finalizers also do.
            this.Disconnect();
            SysLib.GarbageCollector.FreeGC(this);
        }

        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <returns></returns>
        public List<SqlScriptSection> RunScript(string script) {
            // Defaults to no transaction and the terminators "GO" and "/"; SqlScriptParser decides
            // how a terminator is matched in the text.
            return this.RunScript(script, null, new string[] { "GO", "/" });
        }
        
        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="transaction">The transaction.</param>
        /// <returns></returns>
        public List<SqlScriptSection> RunScript(string script, DbTransaction transaction) {
            // Same default terminators, but every section runs with the given transaction.
            return this.RunScript(script, transaction, new string[] { "GO", "/" });
        }

        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="terminateStrings">The terminate strings.</param>
        /// <returns></returns>
        public List<SqlScriptSection> RunScript(string script, string[] terminateStrings) {
            // The null transaction is passed on unchanged to ExecuteNonQuery and Query.
            return this.RunScript(script, null, terminateStrings);
        }

        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="terminateStrings">The terminate strings.</param>
        /// <returns></returns>
        public List<SqlScriptSection> RunScript(string script, DbTransaction transaction, string[] terminateStrings) {
            List<SqlScriptSection> iSections = null;
            // With no terminators nothing is parsed or executed, and the caller gets null rather
            // than an empty list.
            if (terminateStrings == null || terminateStrings.Length <= 0) {
                return iSections;
            }

            SqlScriptParser iParser = new SqlScriptParser();
            foreach (string ss in terminateStrings) {
                // One terminator is added per string, in the order given.
                iParser.Terminators.Add(new SqlScriptTerminator(ss));
            }

            iSections = iParser.Parse(script);
            // A null or empty parse result is returned as it is, with nothing executed.
            if (iSections != null && iSections.Count > 0) {
                // Every section is attempted in order, and a failed section does not stop the
                // loop, so later sections still run, even within the same transaction.
                foreach (SqlScriptSection ss in iSections) {
                    // A blank or whitespace-only section is never sent to the database; it counts
                    // as a successful execution with result 0.
                    if (ss.Script.Trim() == string.Empty) {
                        ss.IsExecuted = true;
                        ss.IsSuccess = true;
                        ss.ResultMessage = "No script to process.";
                        ss.Result = 0;

                    } else if (ss.ScriptType == SqlScriptType.DDL || ss.ScriptType == SqlScriptType.DML) {
                        // DDL and DML sections go to ExecuteNonQuery; Result then holds the
                        // returned integer, or -1 on failure.
                        ExecuteResult<int> iResult = this.ExecuteNonQuery(ss.Script, transaction);
                        // A null ExecuteResult is recorded as a failure with no exception
                        // attached.
                        if (iResult == null) {
                            ss.IsExecuted = true;
                            ss.IsSuccess = false;
                            ss.ResultMessage = "No result return.";
                            ss.Exception = null;
                            ss.Result = -1;
                        } else if (iResult.HasException) {
                            ss.IsExecuted = true;
                            ss.IsSuccess = false;
                            if (iResult.Exception != null) {
                                ss.ResultMessage = iResult.Exception.Message;
                                ss.Exception = iResult.Exception;
                            } else {
                                ss.ResultMessage = "Unhandled Exception occur.";
                                ss.Exception = null;
                            }
                            ss.Result = -1;
                        } else {
                            ss.IsExecuted = true;
                            ss.IsSuccess = true;
                            ss.ResultMessage = "Execute success.";
                            ss.Result = iResult.Result;
                        }
                    } else if (ss.ScriptType == SqlScriptType.Query) {
                        // Query sections are read into a DataTable, which is stored in Result on
                        // success; on failure Result is set to null rather than -1.
                        ExecuteResult<DataTable> iResult = this.Query(ss.Script, transaction);
                        if (iResult == null) {
                            ss.IsExecuted = true;
                            ss.IsSuccess = false;
                            ss.ResultMessage = "No result return.";
                            ss.Exception = null;
                            ss.Result = null;
                        } else if (iResult.HasException) {
                            ss.IsExecuted = true;
                            ss.IsSuccess = false;
                            if (iResult.Exception != null) {
                                ss.ResultMessage = iResult.Exception.Message;
                                ss.Exception = iResult.Exception;
                            } else {
                                ss.ResultMessage = "Unhandled Exception occur.";
                                ss.Exception = null;
                            }
                            ss.Result = null;
                        } else {
                            ss.IsExecuted = true;
                            ss.IsSuccess = true;
                            ss.ResultMessage = "Execute success.";
                            ss.Result = iResult.Result;
                        }
                    } else if (ss.ScriptType == SqlScriptType.Procedure) {
                        // Procedure sections also run through Query and not ExecuteNonQuery, so
                        // any result set they return ends up in Result as a DataTable.
                        ExecuteResult<DataTable> iResult = this.Query(ss.Script, transaction);
                        if (iResult == null) {
                            ss.IsExecuted = true;
                            ss.IsSuccess = false;
                            ss.ResultMessage = "No result return.";
                            ss.Exception = null;
                            ss.Result = null;
                        } else if (iResult.HasException) {
                            ss.IsExecuted = true;
                            ss.IsSuccess = false;
                            if (iResult.Exception != null) {
                                ss.ResultMessage = iResult.Exception.Message;
                                ss.Exception = iResult.Exception;
                            } else {
                                ss.ResultMessage = "Unhandled Exception occur.";
                                ss.Exception = null;
                            }
                            ss.Result = null;
                        } else {
                            ss.IsExecuted = true;
                            ss.IsSuccess = true;
                            ss.ResultMessage = "Execute success.";
                            ss.Result = iResult.Result;
                        }
                    } else {
                        // Consider this Block is DDL or DML.
                        ExecuteResult<int> iResult = this.ExecuteNonQuery(ss.Script, transaction);
                        // Any other ScriptType is handled exactly like DDL/DML, so a failure again
                        // leaves Result at -1.
                        if (iResult == null) {
                            ss.IsExecuted = true;
                            ss.IsSuccess = false;
                            ss.ResultMessage = "No result return.";
                            ss.Exception = null;
                            ss.Result = -1;
                        } else if (iResult.HasException) {
                            ss.IsExecuted = true;
                            ss.IsSuccess = false;
                            if (iResult.Exception != null) {
                                ss.ResultMessage = iResult.Exception.Message;
                                ss.Exception = iResult.Exception;
                            } else {
                                ss.ResultMessage = "Unhandled Exception occur.";
                                ss.Exception = null;
                            }
                            ss.Result = -1;
                        } else {
                            ss.IsExecuted = true;
                            ss.IsSuccess = true;
                            ss.ResultMessage = "Execute success.";
                            ss.Result = iResult.Result;
                        }
                    }
                }
            }
            // The sections are the parser's own objects updated in place, and callers read
            // IsSuccess, ResultMessage and Exception on each one.
            return iSections;
        }

    }
}
