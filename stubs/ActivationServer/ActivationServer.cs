// Stand-in for the activation-key (licence) server: it answers every request with code 103, so it refuses every key.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class ActivationServer
{
	public static HttpListener Start(string prefix)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Task.Run(() =>
		{
			while (listener.IsListening)
			{
				try
				{
					HttpListenerResponse response = listener.GetContext().Response;
					byte[] body = Encoding.UTF8.GetBytes("{\"code\":103,\"msg\":\"activation code not found\"}");
					response.ContentType = "application/json";
					response.ContentLength64 = body.Length;
					response.OutputStream.Write(body, 0, body.Length);
					response.Close();
				}
				catch (Exception)
				{
				}
			}
		});
		return listener;
	}
}
