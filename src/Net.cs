using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JFSDK;


/// <summary>
/// Per-read state. buffer takes up to 256 bytes per read, receivedStream keeps everything, and
/// totalBytesRead tracks its length.
/// </summary>
public class StateObject  
	{
		// Size of receive buffer
		public const int BufferSize = 256;


		public Socket workSocket;  
		public int totalBytesRead;

		public byte[] buffer = new byte[BufferSize];  //the buffer to record the data 
		public System.IO.MemoryStream receivedStream = new System.IO.MemoryStream();
	}
	
	
/// <summary>
/// One request per instance: connect, send bytesToSend, then read until the server closes.
/// onResultDelegate gets the reply bytes, or (null, 0) on failure.
/// </summary>
public class JFSocket  
	{  
    	private Socket clientSocket;   
	
    	private byte[] bytesToSend;
	
		private OnResultDelegate onResultDelegate;
		 
		//the address of the server
	    public static string serverIp = "203.0.113.45";
	    /// <summary>
	    /// Both values are read in the constructor, so changes affect only sockets built
	    /// afterwards.
	    /// </summary>
	    public static int serverPort = 8007;
	
	
	    //contructor 
	    public JFSocket(byte[] _bytesToSend, OnResultDelegate _onResultDelegate)
		{
			bytesToSend = _bytesToSend;
			onResultDelegate = _onResultDelegate;
			//new a socket of tcp
			clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			//convert the string serverIp into IpAddress instance 
			IPAddress ipAddress = IPAddress.Parse(serverIp);
			IPEndPoint endPoint = new IPEndPoint(ipAddress, serverPort);
			//begin to connect to the server asycnchronously 
			//set callback method connectCallback
			//set callback param clientSocket
			IAsyncResult result = clientSocket.BeginConnect(endPoint, new AsyncCallback(connectCallback), clientSocket);
			
			//result.AsyncWaitHandle will return a wait handle which is signaled when the asynchronous operation completes
			//WaitOne function is to block the current thread until this WaitHandle receives a signal
			//the timeout is 5000 ms
			//return  is there a signal 
			bool success = result.AsyncWaitHandle.WaitOne(5000, true);  
			// The constructor blocks its caller for up to 5 s on connect, then up to 10 s more for
			// the first read.
			if(!success)
			{
				Closed();
				UnityEngine.Debug.Log("connect Time Out");
				//callback
				onResultDelegate(null,0);
			}
			else
			{
				// The wait handle also signals a failed connect, so ReceiveSocket checks Connected
				// before reading.
				ReceiveSocket();
			}
			

		}
	
	//异步在建立好连接后 回调方法  发送信息到服务器
	private void connectCallback(IAsyncResult asyncConnect)
	{  
		UnityEngine.Debug.Log("connectSuccess");
	    
		// a connect that completes after its time out finds the socket already given up by Closed()
		if(clientSocket == null)
		{
			return;
		}
		SendMessage(bytesToSend);
	
	}
	
	 //接收消息
	private void ReceiveSocket()
	{
		UnityEngine.Debug.Log("enter receive socket");
		
	    //if the socket is not connected...
		if(!clientSocket.Connected)
		{
			UnityEngine.Debug.Log("Failed to clientSocket server.");
            clientSocket.Close();
            UnityEngine.Debug.Log("receive break");
			//callback
			onResultDelegate(null,0);
			return;
		}
		//if the socket is connected...
        try  
        {  
            StateObject stateObj = new StateObject();  
            stateObj.workSocket = clientSocket;  
			//set the thread to receive message asycnchronously
			//callback function  :ReceiveCallback(IAsycResult ar)
			IAsyncResult result = clientSocket.BeginReceive(stateObj.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(ReceiveCallback), stateObj);  

			// This waits only for the first chunk; later chunks are awaited in ReceiveCallback.
			bool success = result.AsyncWaitHandle.WaitOne(10000, true);  
			if(!success)
			{
				UnityEngine.Debug.Log("<color=teal>Receve time out</color> ");
				Closed();
				//callback
				onResultDelegate(null,0);
			}
		} 
		catch(Exception e)
		{
			UnityEngine.Debug.Log("Failed to clientSocket error." + e);
			clientSocket.Close();
			onResultDelegate(null,0);
		}

	}  
	
	//接收的回调方法
	  private void ReceiveCallback(IAsyncResult ar)  
    {  
        try  
        {  //get the state object from callback param IAsyncResult
            StateObject stateObj = (StateObject)ar.AsyncState;  
            Socket handler = stateObj.workSocket;  
            int bytesRead = handler.EndReceive(ar);  
  
			//  1 if the num of bytes recieved is greater than zero
			//			2 add num to		totalBytesRead
			//			3 write in stateObj.receivedStream
			//			3 reset thread  to receive message asycnchronously
			//  2 if not ..
			//			1 callback onResultDelegate with param (stateObj.receivedStream.GetBuffer(), stateObj.totalBytesRead)
			
            if (bytesRead > 0)  
            {  
                stateObj.totalBytesRead += bytesRead;  
                stateObj.receivedStream.Write(stateObj.buffer, 0, bytesRead);  
				// The reply has no length prefix, so reading continues until a 0-byte read, which
				// means the server closed.
				IAsyncResult result = handler.BeginReceive(stateObj.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(ReceiveCallback), stateObj);
				
				// Each further chunk gets 5 s, and this wait blocks the callback thread.
				bool success = result.AsyncWaitHandle.WaitOne(5000, true);
				if(!success)
				{
					Closed();
					//callback
					onResultDelegate(null,0);
					UnityEngine.Debug.Log("<color=teal>Receve time out</color> ");
				}
			}  
			else  
			{
				UnityEngine.Debug.Log("receive completed!");
				handler.Close();
				// GetBuffer returns the whole internal array, which can be longer than the data;
				// totalBytesRead gives the valid length.
				onResultDelegate(stateObj.receivedStream.GetBuffer(),stateObj.totalBytesRead);
			}
        }  
        catch(Exception e)  
        {  
            Console.WriteLine(e.ToString());  
            // a socket given up by Closed() has already answered its caller
            if(clientSocket != null)
            {
                onResultDelegate(null,0);
            }
        }  
    }  


		//发送消息
	    public void SendMessage(byte[] bytes) 
		{
			// When not connected, the socket is closed and nothing is reported through
			// onResultDelegate.
			if(!clientSocket.Connected)
	        {
	            clientSocket.Close();
	            return;
	        }

	        try
	        {
				//set the thread to send message by socket asynchronously
				//call back  sendCallback
				IAsyncResult result = clientSocket.BeginSend(bytes, 0, bytes.Length, 0,new AsyncCallback(sendCallback), clientSocket);
				
				// A send timeout closes the socket but does not call onResultDelegate itself.
				bool success = result.AsyncWaitHandle.WaitOne(5000, true);
				if(!success)
				{
					clientSocket.Close();
					UnityEngine.Debug.Log("Time Out !");
				}
	        }
	        catch (Exception e)
	        {
	            UnityEngine.Debug.Log("send message error: " + e);
	        }
			
			
		}
		

		//发送消息 异步回调
		private void sendCallback(IAsyncResult asyncSend)  
		{
			UnityEngine.Debug.Log("send complete");
		
			
		}
	
	    public void Closed()
	    {
	        // The field is cleared before closing, so callbacks that run later see null. A second
	        // call does nothing.
	        Socket socket = clientSocket;
	        clientSocket = null;
	        if(socket != null)
	        {
	            // Shutdown is called only on a connected socket, to end both directions before
	            // Close.
	            if(socket.Connected)
	            {
	                socket.Shutdown(SocketShutdown.Both);
	            }
	            socket.Close();
	        }
	    }
	
	
}
