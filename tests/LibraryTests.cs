/*
 * Checks two library pieces without the engine. The binary sheet reader is fed a file built in
 * memory, and Job is run on a pool thread and polled until it reports done or error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Galvitia;
using Xunit;

namespace Star.Tests
{
	public class LibraryTests
	{
		private class SheetList : IXlsBinForm
		{
			public readonly List<string> Sheets = new List<string>();
			public override void SheetDataTag(string psheetname, int ftablenums, BinaryReader pfiles)
			{
				// Records the sheet name, its row count and the first int at the reader's
				// position, which shows the reader was left at that sheet's data.
				Sheets.Add(psheetname + ":" + ftablenums + ":" + pfiles.GetInt());
			}
		}

		// A binary sheet file: header (3 ints, sheet count), the sheet offset table, then each sheet:
		// (id, row count, offset of its data, offset of its name block), name block (offset to the string), data.
		private static byte[] SheetFile(params (string name, int rows, int firstValue)[] sheets)
		{
			var body = new List<byte[]>();
			foreach (var s in sheets) {
				var w = new MemoryStream();
				var bw = new System.IO.BinaryWriter(w);
				byte[] name = Encoding.UTF8.GetBytes(s.name + "\0");
				// Offsets count from the sheet's start. Data follows the 16-byte head, the 4-byte
				// name offset and the name, so "Chara\0" puts it at 16 + 4 + 6 = 26.
				bw.Write(7); bw.Write(s.rows); bw.Write(16 + 4 + name.Length); bw.Write(16);
				bw.Write(4); bw.Write(name);
				bw.Write(s.firstValue);
				body.Add(w.ToArray());
			}
			var file = new MemoryStream();
			var fw = new System.IO.BinaryWriter(file);
			fw.Write(0x584C5342); fw.Write(1); fw.Write(0); fw.Write(sheets.Length);
			// Sheet offsets count from the start of the offset table, whose own size comes first.
			int offset = sheets.Length * 4;
			foreach (byte[] b in body) { fw.Write(offset); offset += b.Length; }
			foreach (byte[] b in body) fw.Write(b);
			return file.ToArray();
		}

		[Fact]
		public void IXlsBinForm_HandsEachSheetWithItsNameAndCountToSheetDataTag()
		{
			var form = new SheetList();
			var reader = new BinaryReader(SheetFile(("Chara", 3, 101), ("ステージ", 12, 202)));
			form.ReadBinFile(reader);
			Assert.Equal(new[] { "Chara:3:101", "ステージ:12:202" }, form.Sheets);
			// 16 header bytes plus 4 bytes for each of the two table entries give 24, the value
			// asserted.
			Assert.Equal(12 + 4 * 3, reader.m_FilePoint);	// back after the header and the table
		}

		[Fact]
		public void Job_RunsOnTheThreadPoolAndReportsDoneOrError()
		{
			var job = new Job();
			Assert.True(job.IsWait());
			int seen = 0;
			job.SetFunction(arg => seen = (int)arg * 2, 21);
			job.SetJobFlagMask(4);
			ThreadPool.QueueUserWorkItem(_ => job.Invoke());
			SpinWait.SpinUntil(job.IsDone, 5000);
			Assert.True(job.IsDone());
			Assert.False(job.IsError());
			Assert.Equal(42, seen);
			Assert.Equal(4, job.GetJobFlagMask());

			job.Clear();
			// After Clear, the same job takes a throwing function. The test relies on Invoke
			// catching the exception, since an exception escaping on a pool thread would end the
			// process.
			job.SetFunction(_ => throw new InvalidOperationException(), null);
			ThreadPool.QueueUserWorkItem(_ => job.Invoke());
			SpinWait.SpinUntil(job.IsDone, 5000);
			Assert.True(job.IsDone());
			Assert.True(job.IsError());
		}
	}
}
