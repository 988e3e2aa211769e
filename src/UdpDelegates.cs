/*
 * Callback types for a UDP client and server: received data, sent byte counts, and send
 * operations, endpoint-aware for server and directed sends.
 */
using System.Net;

namespace LogicEngine
{
    public delegate void DOnUdpClientRead(byte[] data);
    public delegate void DOnUdpClientSend(int bytesNum);
    public delegate void DOnUdpServerRead(UDPServer srv, IPEndPoint addr, byte[] data);
    public delegate void DUdpSend(byte[] data);
    public delegate void DUdpSendTo(IPEndPoint addr, byte[] data);
}
