/*
 * Gzip with UTF-8: turns a string or a JSON-serialized object into compressed bytes or a stream,
 * and turns compressed JSON back into a typed model.
 */
using Newtonsoft.Json;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace DalroFen.Helpers
{
	public static class GzipCompressorHelper
	{
		public static byte[] Compress(string inputStr)
		{
			byte[] inputBytes = Encoding.UTF8.GetBytes(inputStr);

			using (var outputStream = new MemoryStream())
			{
				using (var gZipStream = new GZipStream(outputStream, CompressionMode.Compress))
				{
					gZipStream.Write(inputBytes, 0, inputBytes.Length);
				}

				// Read only after the gzip stream is disposed, so its final block is written.
				return outputStream.ToArray();
			}

		}

		public static Stream CompressToStream(object o)
		{
			var clearString = JsonConvert.SerializeObject(o);
			var clearBytes = Encoding.UTF8.GetBytes(clearString);
			var gzStream = new MemoryStream();
			// leaveOpen keeps the memory stream alive when the gzip stream is disposed to flush;
			// the stream is then rewound and the caller owns it.
			using (var gzCompressionStream = new GZipStream(gzStream, CompressionMode.Compress, true))
			{
				gzCompressionStream.Write(clearBytes, 0, clearBytes.Length);
			}
			gzStream.Seek(0, SeekOrigin.Begin);
			return gzStream;
		}

		public static T DecompressToModel<T>(Stream encodedStream)
		{
			// Disposing the decompression stream also disposes encodedStream, since it is not
			// opened with leaveOpen.
			using (var decodedStream = DecompressFromStream(encodedStream))
			{
				using (var streamReader = new StreamReader(decodedStream, Encoding.UTF8))
				{
					using (var jsonReader = new JsonTextReader(streamReader))
					{
						var serializer = new JsonSerializer();
						return serializer.Deserialize<T>(jsonReader);
					}
				}
			}
		}

		private static Stream DecompressFromStream(Stream encodedStream)
		{
			return new GZipStream(encodedStream, CompressionMode.Decompress);
		}
	}
}
