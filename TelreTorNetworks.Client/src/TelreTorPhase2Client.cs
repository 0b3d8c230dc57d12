/*
 * Sends student requests to a class computer and looks up an instructor address on a room server.
 * Register and Answer share one pattern: they fill a fixed-size parameter array, encode it with
 * the shared protocol processor, send it over the inherited connection, and pump the Windows
 * message loop until the ack callback reports completion or timeout. They then parse the ack and
 * accept it only when its status is OK and its echoed class password matches the caller's. Both
 * need the base connection to be open already. Query does not use that connection: it opens its
 * own connection to the room server, asks for the instructor address, and disconnects.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;


namespace TelreTor.Networks
{
    /// <summary>
    /// TelreTor Phase2 Client
    /// </summary>
    public class TelreTorPhase2Client : TelreTorNetworkClientBase
    {
        /// <summary>
        /// Used both to encode outgoing messages and to parse incoming acks and addresses, so
        /// Register and Answer depend on it producing matching formats.
        /// </summary>
        private TelreTorPhase2ProtocolProcesser _regProcesser = new TelreTorPhase2ProtocolProcesser();

        
        /// <summary>
        /// Constructor
        /// </summary>
        public TelreTorPhase2Client()
            : base()
        {
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~TelreTorPhase2Client()
        {
            _regProcesser = null;
        }

        /// <summary>
        /// Student Self-Registration
        /// 1. Send message, Register protocol
        /// 2. Class computer replies if pwd is matching
        /// 3. Class computer will assign it an address number
        /// 4. Class computer will reply Registration Ok
        /// </summary>
        /// <param name="pwd">Class password</param>
        /// <param name="address">Client address of intented class</param>
        /// <param name="cardId">Serial Number</param>
        /// <param name="gender">Gender</param>
        /// <param name="firstName">First Name</param>
        /// <param name="lastName">Last Name</param>
        /// <param name="instanceID">Instance Id</param>
        /// <returns></returns>
        public Phase2RegisterResult Register(String pwd, String address, String cardId, String gender, String firstName, String lastName, int instanceID)
        {
            // These locals are captured by the anonymous ack callback below, and the wait loop
            // polls them; they must live outside the delegate for the result to reach this method.
            bool finished = false;
            bool timeout = false;
            String ack = String.Empty;
            
            Phase2RegisterResult returnResult = new Phase2RegisterResult();
            if (this.IsConnected)
            {
                // The student PC's own address travels in the message; if no local address is
                // found, an empty string is sent in that slot.
                IPAddress ipAddress = TelreTorNetworkClassBase.GetLocalAddress();
                String localIPAddress = (ipAddress != null) ? ipAddress.ToString() : String.Empty;

                // The array is sized by the protocol's parameter count, and each index constant
                // places one field. Empty inputs are replaced with "-" for text fields or "0" for
                // address and gender, so no slot goes out empty. A null argument is not equal to
                // String.Empty, so it is stored unchanged.
                String[] msgParameters = new String[TelreTorPhase2Service.Protocol.Register.NoOfParameter];
                msgParameters[TelreTorPhase2Service.Protocol.Register.CLASS_PWD_INDEX] = (pwd == String.Empty) ? "-" : pwd;
                msgParameters[TelreTorPhase2Service.Protocol.Register.ADDRESS_INDEX] = (address == String.Empty) ? "0" : address;
                msgParameters[TelreTorPhase2Service.Protocol.Register.CARDID_INDEX] = (cardId == String.Empty) ? "-" : cardId;
                msgParameters[TelreTorPhase2Service.Protocol.Register.GENDER_INDEX] = (gender == String.Empty) ? "0" : gender;
                msgParameters[TelreTorPhase2Service.Protocol.Register.FIRSTNAME_INDEX] = (firstName == String.Empty) ? "-" : firstName;
                msgParameters[TelreTorPhase2Service.Protocol.Register.LASTNAME_INDEX] = (lastName == String.Empty) ? "-" : lastName;
                msgParameters[TelreTorPhase2Service.Protocol.Register.CLIENT_IP_INDEX] = localIPAddress;

                msgParameters[TelreTorPhase2Service.Protocol.Register.INSTANCE_ID_INDEX] = instanceID.ToString();

                ProtocolMessage message = new ProtocolMessage();
                message.Message = TelreTorPhase2Service.Protocol.Register.Command;
                message.Parameters.AddRange(msgParameters);

                String strMsg = _regProcesser.BuildSendMessage(message);

                // The base class calls this with the raw ack and two flags; it only records them,
                // and the decision is made after the loop below ends.
                AckMessageCallback ackMessage = new AckMessageCallback(delegate(String sentMessage, String receivedAck, bool isfinished, bool isTimeout)
                {
                    ack = receivedAck;
                    finished = isfinished;
                    timeout = isTimeout;
                });

                base.Send(strMsg, ackMessage);
                // Spins on Application.DoEvents so the UI keeps processing messages while waiting.
                // The loop ends only when the callback sets finished or timeout, so the call does
                // not return until one of them is raised.
                while (!finished && !timeout)
                {
                    Application.DoEvents();
                }

                // A timeout is checked first, so it wins even if an ack string was also delivered.
                if (timeout)
                {
                    returnResult.Status = Phase2RegisterStatus.ClassRegistrationTimout;
                    returnResult.Address = 0;
                }
                else if (ack != String.Empty)
                {
                    ProtocolMessage ackMsg = _regProcesser.BuildAckMessage(ack);
                    if (ackMsg != null)
                    {
                        String ackStatus = ackMsg.Parameters[TelreTorPhase2Service.Protocol.RegisterAck.STATUS_INDEX];
                        String ackClassPwd = ackMsg.Parameters[TelreTorPhase2Service.Protocol.RegisterAck.CLASS_PWD_INDEX];
                        String ackAddress = ackMsg.Parameters[TelreTorPhase2Service.Protocol.RegisterAck.ADDRESS_INDEX];

                        // The comparison uses the original pwd argument, not the "-" placeholder
                        // that was sent. For example, if pwd was "" the message carried "-", and
                        // an ack echoing "-" does not equal "", so the result is not marked
                        // RegistrationOk.
                        if (ackClassPwd == pwd && ackStatus == TelreTorPhase2Service.Protocol.RegisterAck.AckStatus.RegisterOK)
                        {
                            returnResult.Status = Phase2RegisterStatus.RegistrationOk;
                            // The address the class computer assigned comes back as a string and
                            // is converted to its numeric form by the processor.
                            returnResult.Address = _regProcesser.GetAddress32(ackAddress);
                        }
                    }
                }
            }
            else
            {
                // Without a connection, nothing is sent and Error is returned immediately.
                returnResult.Status = Phase2RegisterStatus.Error;
                returnResult.Address = 0;
            }
            return returnResult;
        }

        /// <summary>
        /// Student Answer
        /// 1. Send message, Answer protocol
        /// 2. Class computer will reply Answer Ok
        /// </summary>
        /// <param name="pwd">Class password</param>
        /// <param name="address">Client address of intented class</param>
        /// <param name="answer">Student answer</param>
        /// <param name="instanceID">Instance Id</param>
        /// <returns></returns>
        public Phase2AnswerResult Answer(String pwd, String address, String answer, int instanceID)
        {
            // Same send-and-wait pattern as Register, with the Answer command and its own
            // parameter layout.
            bool finished = false;
            bool timeout = false;
            String ack = String.Empty;

            Phase2AnswerResult returnResult = new Phase2AnswerResult();
            if (this.IsConnected)
            {
                // get student PC IP Address
                IPAddress ipAddress = TelreTorNetworkClassBase.GetLocalAddress();
                String localIPAddress = (ipAddress != null) ? ipAddress.ToString() : String.Empty;

                String[] msgParameters = new String[TelreTorPhase2Service.Protocol.Answer.NoOfParameter];
                msgParameters[TelreTorPhase2Service.Protocol.Answer.CLASS_PWD_INDEX] = (pwd == String.Empty) ? "-" : pwd;
                msgParameters[TelreTorPhase2Service.Protocol.Answer.ADDRESS_INDEX] = (address == String.Empty) ? "0" : address;
                // An empty answer is sent as "0", the same placeholder used for an empty address.
                msgParameters[TelreTorPhase2Service.Protocol.Answer.ANSWER_INDEX] = (answer == String.Empty) ? "0" : answer;
                msgParameters[TelreTorPhase2Service.Protocol.Answer.CLIENT_IP_INDEX] = localIPAddress;
                msgParameters[TelreTorPhase2Service.Protocol.Answer.INSTANCE_ID_INDEX] = instanceID.ToString();
                ProtocolMessage message = new ProtocolMessage();
                message.Message = TelreTorPhase2Service.Protocol.Answer.Command;
                message.Parameters.AddRange(msgParameters);

                String strMsg = _regProcesser.BuildSendMessage(message);

                AckMessageCallback ackMessage = new AckMessageCallback(delegate(String sentMessage, String receivedAck, bool isfinished, bool isTimeout)
                {
                    ack = receivedAck;
                    finished = isfinished;
                    timeout = isTimeout;
                });

                base.Send(strMsg, ackMessage);

                while (!finished && !timeout)
                {
                    Application.DoEvents();
                }

                // Timeout handling mirrors Register and reports ClassAnswerTimeout with address 0.
                if (timeout)
                {
                    returnResult.Status = Phase2AnswerStatus.ClassAnswerTimeout;
                    returnResult.Address = 0;
                }
                else if (ack != String.Empty)
                {
                    // convert received ack message to ProtocolMessage
                    ProtocolMessage ackMsg = _regProcesser.BuildAckMessage(ack);
                    if (ackMsg != null)
                    {
                        String ackStatus = ackMsg.Parameters[TelreTorPhase2Service.Protocol.AnswerAck.STATUS_INDEX];
                        String ackClassPwd = ackMsg.Parameters[TelreTorPhase2Service.Protocol.AnswerAck.CLASS_PWD_INDEX];
                        String ackAddress = ackMsg.Parameters[TelreTorPhase2Service.Protocol.AnswerAck.ADDRESS_INDEX];

                        // Acceptance again requires the echoed password to equal the caller's pwd
                        // and the status to be the AnswerAck OK value; otherwise the default
                        // result is returned.
                        if (ackClassPwd == pwd && ackStatus == TelreTorPhase2Service.Protocol.AnswerAck.AckStatus.OK)
                        {
                            returnResult.Status = Phase2AnswerStatus.AnswerOk;
                            returnResult.Address = _regProcesser.GetAddress32(ackAddress);
                        }
                    }
                }
            }
            // When not connected, this method assigns no status, unlike Register; the result holds
            // whatever Phase2AnswerResult's constructor sets.
            return returnResult;
        }

        /// <summary>
        /// Query room server for instructor IP address
        /// </summary>
        /// <param name="roomServerHostName">Room serverHostName</param>
        /// <param name="pwd">Class Password</param>
        /// <param name="roomNumber">Room Number</param>
        /// <returns></returns>
        public Phase2QueryResult Query(String roomServerHostName, String pwd, String roomNumber)
        {
            Phase2QueryResult returnResult = new Phase2QueryResult();
            // Trim makes whitespace-only values count as missing. This check sits outside the try
            // block, so a null argument throws from Trim instead of producing a result.
            if (roomServerHostName.Trim() == String.Empty || pwd.Trim() == String.Empty || roomNumber.Trim() == String.Empty)
            {
                returnResult.Status = Phase2QueryStatus.InvalidParameter;
                returnResult.InstructorIP = String.Empty;
                returnResult.RoomNumber = String.Empty;
                returnResult.ClassPassword = String.Empty;
                return returnResult;
            }

            try
            {
                // A new connection object is made for each query, separate from this client's own
                // connection, and it is closed before the method returns unless an exception
                // occurs.
                TelreTorClassClient queryConnection = new TelreTorClassClient();
                if (queryConnection != null)
                {
                    queryConnection.HostName = roomServerHostName;
                    queryConnection.PortNumber = TelreTorNetworkConsts.RoomServerPortNumber;
                    ConnectResult connResult = queryConnection.Connect();
                    bool queried = false;

                    if (connResult != null)
                    {
                        // Both a fresh connection and an already-open one are accepted, and
                        // IsConnected is checked again before querying.
                        if ((connResult.Status == ConnectStatus.Connected) || (connResult.Status == ConnectStatus.AlreadyConnected))
                        {
                            if (queryConnection.IsConnected)
                            {
                                int tmp = 0;
                                try
                                {
                                    // The password is normalised to a number; non-numeric input
                                    // falls back to 0. It is then formatted with "D3", so "7"
                                    // becomes "007", "abc" becomes "000" and "1234" stays "1234".
                                    tmp = Convert.ToInt32(pwd);
                                }
                                catch
                                {
                                    tmp = 0;
                                }
                                
                                String ip = queryConnection.Query(tmp.ToString("D3"), roomNumber.Trim());
                                // The room server's timeout is signalled by a sentinel string; any
                                // other reply is taken as the instructor IP.
                                if (ip == RoomQueryConsts.RoomServerTimeout)
                                {
                                    returnResult.Status = Phase2QueryStatus.RoomServerTimeout;
                                    returnResult.InstructorIP = String.Empty;
                                    returnResult.RoomNumber = String.Empty;
                                    returnResult.ClassPassword = String.Empty;
                                }
                                else
                                {
                                    returnResult.Status = Phase2QueryStatus.QueryOk;
                                    returnResult.InstructorIP = ip;
                                    returnResult.RoomNumber = roomNumber.Trim();
                                    // The caller gets back the normalised three-digit password,
                                    // not the text it passed in.
                                    returnResult.ClassPassword = tmp.ToString("D3");
                                }
                                // Marks that a reply was handled, so the connect-failure mapping
                                // below is skipped.
                                queried = true;
                            }
                        }
                    }

                    // Runs only when no query was made; it maps the connect status to
                    // RoomServerNotAvailable or Error. If connResult is null, no status is set
                    // here and the defaults remain.
                    if (!queried && connResult != null)
                    {
                        if (connResult.Status == ConnectStatus.ServerNotAvailable)
                        {
                            returnResult.Status = Phase2QueryStatus.RoomServerNotAvailable;
                            returnResult.InstructorIP = String.Empty;
                            returnResult.RoomNumber = String.Empty;
                            returnResult.ClassPassword = String.Empty;
                        }
                        else
                        {
                            returnResult.Status = Phase2QueryStatus.Error;
                            returnResult.InstructorIP = String.Empty;
                            returnResult.RoomNumber = String.Empty;
                            returnResult.ClassPassword = String.Empty;
                        }
                    }

                    if (queryConnection != null)
                    {
                        // Disconnect runs on every path through the try block, whether the query
                        // succeeded, timed out or never happened.
                        queryConnection.Disconnect();
                    }

                    queryConnection = null;
                }
            }
            catch
            {
                // Any exception from creating, connecting or querying is reported as Error with
                // all text fields emptied.
                returnResult.Status = Phase2QueryStatus.Error;
                returnResult.InstructorIP = String.Empty;
                returnResult.RoomNumber = String.Empty;
                returnResult.ClassPassword = String.Empty;
            }
            return returnResult;
        }
    }
}
