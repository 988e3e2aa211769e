/*
 * Defines the command and connection contracts for a TCP command protocol, plus callback types for
 * client commands, server commands and accepted sockets. A command carries an ID, a sequence
 * number and its connection, serializes to bytes, and can rebuild a command from bytes. A
 * connection sends commands, answers a given sequence, or issues a request that takes a timeout
 * and an answer command.
 */
using System;
using System.Net.Sockets;

namespace LogicEngine
{
    public delegate void OnCommandEvent(TcpBaseClient cl, int comNum, byte[] data);
    public delegate void OnServerCommandEvent(TcpServerClient cl, int comNum, byte[] data);
    public delegate void GTcpSocketAcceptEvent(Socket sock);

	public interface ITPCommand
	{
		int CommandID { get; }
		int Sequence { get; set; }
		string CommandName { get; }
		ITPConnection Client { get; set; }
		void ExecuteCommand();
		int GetNewSequence { get; }
		int LastSequence { get; set; }
		void ExecuteCommand(ITPCommand data);

        byte[] Serialize();
        ITPCommand Deserialize(byte[] data);

        // -- settings

        bool NeedConfirm { get; }
        bool Async { get; }
        bool SelfSequence { get; }
        bool SendAll { get; }
    }

    /// <summary>
    /// Flags lets members combine bitwise; each is a distinct power of two, so Async | SendAll is
    /// 20 and both test apart cleanly.
    /// </summary>
    [Flags]
    public enum EComFlag
    {
        None = 0,
        TypeConfirm = 1,
        ComConfirm = 2,
        Async = 4,
        SelfSequence = 8,
        SendAll = 16
    }

	public interface ITPConnection
	{
		long ConnectionID { get; set; }
        long UserID { get; set; }
		string RemoteIP { get; }
		object Data { get; set; }
        void SendCommand(ITPCommand com);
        /// <summary>
        /// Overload taking an explicit EComFlag combination alongside the plain send.
        /// </summary>
        void SendCommand(ITPCommand com, EComFlag comFlags);
        void SendAnswer(ITPCommand com, int comSequence);
        ITPCommand SendRequest(ITPCommand data, int timeOut, ITPCommand answerCommand);
    }
}
