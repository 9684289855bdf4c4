/*
 * Keeps the login state for the current user name on disk. Credentials are joined as
 * email,password, encrypted with Rijndael (128-bit block and key, CBC mode, zero padding) and
 * Base64-encoded into a lid; the server reply supplies a mid. Both values are stored as files in a
 * per-user folder whose name is the encrypted user name, and every get or set rebuilds that folder
 * path. Login drives the flow: it calls the login service, and on error code EM005 it calls the
 * install service once and retries; any other failure throws.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using Gain.QVoice.Web;

namespace Gain.QVoice.Utilities
{
	//#########################################################################################################################
	public static class LoginUtility
	{
		//-------------------------------------------------------------------------------
		private const string KEY = "KEY_PLACEHOLDER_";
		private const string IV = "IV_PLACEHOLDER__";

		//-------------------------------------------------------------------------------
		public static string[] Decript(string lid)
		{
			if (!string.IsNullOrEmpty(lid))
			{
				byte[] b1 = Convert.FromBase64String(lid);
				byte[] b2 = Encoding.ASCII.GetBytes(KEY);
				byte[] b3 = Encoding.ASCII.GetBytes(IV);

				RijndaelManaged rm = new RijndaelManaged();
				rm.BlockSize = 128;
				rm.KeySize = 128;
				rm.Mode = CipherMode.CBC;
				rm.Padding = PaddingMode.Zeros;

				ICryptoTransform ct = rm.CreateDecryptor(b2, b3);

				b1 = ct.TransformFinalBlock(b1, 0, b1.Length);

				return Encoding.ASCII.GetString(b1).TrimEnd('\0').Split(',');
			}
			return null;
		}

		//-------------------------------------------------------------------------------
		public static string Encrypt(string emailAddress, string password)
		{
			if (!string.IsNullOrEmpty(emailAddress) &&
				!string.IsNullOrEmpty(password))
			{
				byte[] b1 = Encoding.ASCII.GetBytes(KEY);
				byte[] b2 = Encoding.ASCII.GetBytes(IV);
				byte[] b3 = Encoding.ASCII.GetBytes(emailAddress + "," + password);

				RijndaelManaged rm = new RijndaelManaged();
				rm.BlockSize = 128;
				rm.KeySize = 128;
				rm.Mode = CipherMode.CBC;
				rm.Padding = PaddingMode.Zeros;

				ICryptoTransform ct = rm.CreateEncryptor(b1, b2);

				b3 = ct.TransformFinalBlock(b3, 0, b3.Length);

				return Convert.ToBase64String(b3);
			}
			return null;
		}

		//-------------------------------------------------------------------------------
		public static string GetLid()
		{
			// Returns the stored lid text, or null when the file is absent. Like every reader and
			// writer here, it also creates the user folder and rewrites uid through
			// GetUserDirectory.
			string filename = GetUserDirectory() + "\\lid";
			if (File.Exists(filename))
			{
				return File.ReadAllText(filename, Encoding.ASCII);
			}
			return null;
		}

		//-------------------------------------------------------------------------------
		public static string[] GetLoginInfo()
		{
			return Decript(GetLid());
		}

		//-------------------------------------------------------------------------------
		public static string GetMid()
		{
			string filename = GetUserDirectory() + "\\mid";
			if (File.Exists(filename))
			{
				return File.ReadAllText(filename, Encoding.ASCII);
			}
			return null;
		}

		//-------------------------------------------------------------------------------
		public static string GetUserDirectory()
		{
			// CommonAppDataPath ends with the product version, and this replaces that segment with
			// \temp\, so the folder path does not change between versions.
			string tempDirectory = Application.CommonAppDataPath.Replace(Application.ProductVersion, "\\temp\\");
			// The folder name is the encrypted form of the user name paired with "-", so each
			// account name maps to its own lid and mid files.
			string userDirectory = tempDirectory + Encrypt(Environment.UserName, "-");
			if (!Directory.Exists(userDirectory))
			{
				Directory.CreateDirectory(userDirectory);
			}
			// This runs on every call, so every get and set above also rewrites this file.
			File.WriteAllText(tempDirectory + "uid", Encrypt(Environment.UserName, "-"), Encoding.ASCII);
			return userDirectory;
		}

		//-------------------------------------------------------------------------------
		public static bool IsLoggedIn()
		{
			// True only when both files exist and are non-empty; the server is not contacted.
			return !string.IsNullOrEmpty(GetLid()) && !string.IsNullOrEmpty(GetMid());
		}

		//-------------------------------------------------------------------------------
		public static void Login(string emailAddress, string password, bool install = true)
		{
			// The lid sent to the server is built fresh from the arguments; it is not read from
			// disk.
			string lid = Encrypt(emailAddress, password);
			LoginService s = new LoginService(lid);
			s.DoGet();

			if (s.IsSuccess)
			{
				// The stored lid is the value this request carried, because LoginService.Lid reads
				// back its own parameter; the mid comes from the reply.
				SetLid(s.Lid);
				SetMid(s.Mid);
			}
			else if (install && "EM005".Equals(s.ErrorMessage))
			{
				// The install request reuses the same lid. The retry passes install = false, so a
				// second EM005 reaches the throw below instead of looping.
				InstallService s1 = new InstallService(lid);
				s1.DoGet();
				Login(emailAddress, password, false);
			}
			else
			{
				// When no reply was parsed, Result is null and ErrorMessage is empty, so the
				// message reduces to ": ".
				throw new Exception(s.Result + ": " + s.ErrorMessage);
			}
		}

		//-------------------------------------------------------------------------------
		public static void SetLid(string lid)
		{
			// Null or empty input deletes an existing file. If no file exists, the else branch
			// writes an empty file, which IsLoggedIn still reads as logged out.
			string filename = GetUserDirectory() + "\\lid";
			if (string.IsNullOrEmpty(lid) && File.Exists(filename))
			{
				File.Delete(filename);
			}
			else
			{
				File.WriteAllText(filename, lid, Encoding.ASCII);
			}
		}

		//-------------------------------------------------------------------------------
		public static void SetLoginInfo(string lid, string mid)
		{
			// Order matters only for the side effects; each call rebuilds the folder path
			// independently.
			SetLid(lid);
			SetMid(mid);
		}

		//-------------------------------------------------------------------------------
		public static void SetMid(string mid)
		{
			string filename = GetUserDirectory() + "\\mid";
			if (string.IsNullOrEmpty(mid) && File.Exists(filename))
			{
				File.Delete(filename);
			}
			else
			{
				File.WriteAllText(filename, mid, Encoding.ASCII);
			}
		}
	}
}
