/*
 * Compresses and decompresses byte arrays in zlib format through System.IO.Compression.ZLibStream,
 * mapping a 0–9 level onto the framework's four compression levels.
 */
using System.IO;
using System.IO.Compression;

namespace Star {
	//zlib形式の圧縮と展開 (.NETのZLibStreamを利用)
	public static class ZlibUtil {
		//level : 0(無圧縮)～9(最大圧縮)
		public static byte[] compress(byte[] src, int level) {
			// Mapping: 0 or below gives NoCompression, 1–5 Fastest, 6–8 Optimal, 9 and above
			// SmallestSize.
			CompressionLevel cl = level <= 0 ? CompressionLevel.NoCompression : (level < 6 ? CompressionLevel.Fastest : (level < 9 ? CompressionLevel.Optimal : CompressionLevel.SmallestSize));
			using (MemoryStream output = new MemoryStream()) {
				using (ZLibStream zs = new ZLibStream(output, cl)) {
					zs.Write(src, 0, src.Length);
				}
				// ToArray runs after the ZLibStream is disposed, so the final block and checksum
				// have already been written into output.
				return output.ToArray();
			}
		}

		//展開できないデータの場合はnull
		public static byte[] uncompress(byte[] src) {
			try {
				using (ZLibStream zs = new ZLibStream(new MemoryStream(src), CompressionMode.Decompress))
				using (MemoryStream output = new MemoryStream()) {
					zs.CopyTo(output);
					return output.ToArray();
				}
			} catch (InvalidDataException) {
				// Only InvalidDataException is turned into null; other exceptions still propagate.
				return null;
			}
		}
	}
}
