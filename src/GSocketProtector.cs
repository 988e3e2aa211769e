/*
 * Declares a callback type that receives a completed SocketAsyncEventArgs operation.
 */
using System.Net.Sockets;

namespace LogicEngine
{
    public delegate void DOnEventCompleted(SocketAsyncEventArgs a);
}
