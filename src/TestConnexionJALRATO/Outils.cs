/*
 * Reports this machine's addresses: the first IPv4 entry for the local host name, or the public
 * address read as text from the configured service; each returns "-" when nothing parses.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace TestConnexionJALRATO
{
	internal class Outils
	{
		public static string GetAdresseIPPrivee()
		{
			foreach( var ip in Dns.GetHostEntry( Dns.GetHostName() ).AddressList )
			{
				if( ip.AddressFamily == AddressFamily.InterNetwork )
				{
					return ip.ToString();
				}
			}

			return "-";
		}

		public static string GetAdresseIPPublique()
		{
			IPAddress adresseIP;
			var reponse = new WebClient().DownloadString( Properties.Settings.Default.ServiceIPPublique ).Replace( @"\r\n", "" ).Replace( @"\n", "" ).Trim();

			if( IPAddress.TryParse( reponse, out adresseIP ) )
			{
				return adresseIP.ToString();
			}

			return "-";
		}
	}
}
