// Stand-in for Unity's UnityEngine.WWWForm: builds the body Unity posts (urlencoded, or multipart once binary data is added) (the engine can't be had here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<string> fieldNames = new List<string>();
		private readonly List<string> fileNames = new List<string>();
		private readonly List<string> types = new List<string>();
		private readonly List<byte[]> formData = new List<byte[]>();
		private readonly string boundary;
		private bool containsFiles;

		public WWWForm()
		{
			const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			char[] b = new char[40];
			for (int i = 0; i < b.Length; i++)
			{
				b[i] = chars[Random.Range(0, chars.Length)];
			}
			boundary = new string(b);
		}

		public void AddField(string fieldName, string value)
		{
			fieldNames.Add(fieldName);
			fileNames.Add(null);
			types.Add("text/plain; charset=\"utf-8\"");
			formData.Add(Encoding.UTF8.GetBytes(value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			containsFiles = true;
			fieldNames.Add(fieldName);
			fileNames.Add(fileName ?? "file.dat");
			types.Add(mimeType ?? "application/octet-stream");
			formData.Add(contents ?? new byte[0]);
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> result = new Dictionary<string, string>();
				result["Content-Type"] = containsFiles
					? "multipart/form-data; boundary=\"" + boundary + "\""
					: "application/x-www-form-urlencoded";
				return result;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream body = new MemoryStream();
				if (containsFiles)
				{
					for (int i = 0; i < formData.Count; i++)
					{
						string head = "\r\n--" + boundary + "\r\n"
							+ "Content-Type: " + types[i] + "\r\n"
							+ "Content-disposition: form-data; name=\"" + fieldNames[i] + "\""
							+ (fileNames[i] != null ? "; filename=\"" + fileNames[i] + "\"" : "")
							+ "\r\n\r\n";
						Write(body, Encoding.UTF8.GetBytes(head));
						Write(body, formData[i]);
					}
					Write(body, Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n"));
				}
				else
				{
					for (int i = 0; i < formData.Count; i++)
					{
						string pair = (i > 0 ? "&" : "") + WebUtility.UrlEncode(fieldNames[i]) + "="
							+ WebUtility.UrlEncode(Encoding.UTF8.GetString(formData[i]));
						Write(body, Encoding.UTF8.GetBytes(pair));
					}
				}
				return body.ToArray();
			}
		}

		private static void Write(MemoryStream stream, byte[] bytes)
		{
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
