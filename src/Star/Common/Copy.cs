/*
 * Deep-copies an object graph by serializing it with BinaryFormatter into a memory stream and
 * reading it back, so every type in the graph must be serializable or Serialize throws. The
 * generic form casts the copy to T, and the extension form returns object.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Star {
	//シリアライズを利用したオブジェクトの完全コピー
	public static class Copy {
		public static T DeepCopy<T>(T target) {
			T result;
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			try {
				formatter.Serialize(stream, target);
				stream.Position = 0;
				result = (T)formatter.Deserialize(stream);
			} finally {
				stream.Close();
			}
			return result;
		}

		public static object DeepCopy(this object target) {
			object result;
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			try {
				formatter.Serialize(stream, target);
				stream.Position = 0;
				result = formatter.Deserialize(stream);
			} finally {
				stream.Close();
			}
			return result;
		}
	}
}
