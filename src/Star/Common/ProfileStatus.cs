/*
 * Gathers GC and memory statistics each time Profile is called, normally once per frame, and
 * rebuilds a multi-line report that GetText returns. Profile updates the collection timing, the
 * current and peak managed memory and a sampled allocation rate, then calls UpdateText. UpdateText
 * also reads Unity Profiler and SystemInfo values directly.
 */
using UnityEngine;
using UnityEngine.Profiling;
using System.Text;

namespace Star {
	public class ProfileStatus  {
		public const int SIZE_KB = 1024;
		public const int SIZE_MB = 1048576;

		private long m_UsedMemSize;
		private long m_MaxUsedMemSize;

		private float m_LastCollectTime = 0.0f;
		/// <summary>
		/// Gen-0 collection count seen on the last call. A change means at least one collection
		/// happened since then.
		/// </summary>
		private float m_LastCollectNum = 0;
		private float m_CollectDeltaTime = 0;
		private float m_LastCollectDeltaTime = 0;

		private long m_AllocRate = 0;
		private long m_LastAllocMemSize = 0;
		/// <summary>
		/// Starts far in the past so that the first Profile call takes an allocation sample at
		/// once.
		/// </summary>
		private float m_LastAllocSet = -9999;
		
		private StringBuilder m_SB = new StringBuilder();

		public void Profile()  {
			int collectNum = System.GC.CollectionCount(0);
            if (m_LastCollectNum != collectNum) {
                m_LastCollectNum = collectNum;
                m_CollectDeltaTime = Time.realtimeSinceStartup - m_LastCollectTime;
                m_LastCollectTime  = Time.realtimeSinceStartup;
                m_LastCollectDeltaTime = Time.deltaTime;
            }
            
            m_UsedMemSize = System.GC.GetTotalMemory(false);
            if (m_UsedMemSize > m_MaxUsedMemSize) {
                m_MaxUsedMemSize = m_UsedMemSize;
            }
            
            // Samples at most every 0.3 seconds, and the rate is the growth in managed memory over
            // that window. A negative difference, as after a collection frees memory, keeps the
            // previous rate.
            if (Time.realtimeSinceStartup - m_LastAllocSet > 0.3f) {
                var deltaSinceLastSet = m_UsedMemSize - m_LastAllocMemSize;
                m_LastAllocMemSize = m_UsedMemSize;
                m_LastAllocSet = Time.realtimeSinceStartup;
                if (deltaSinceLastSet >= 0) {
                    m_AllocRate = deltaSinceLastSet;
                }
            }

            UpdateText();
		}

		public string GetText() {
			return m_SB.ToString();
		}
		private void UpdateText() {
			m_SB.Length = 0;

			m_SB.Append((1f / Time.deltaTime).ToString("0.000")).Append(" FPS").AppendLine();
			// Byte counts are divided by SIZE_MB, so 3,145,728 bytes prints as 3.00 MB.
			m_SB.Append("Used Mem             ").Append((m_UsedMemSize / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("Max Used Mem         ").Append((m_MaxUsedMemSize / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("Used Prog Heap       ").Append((Profiler.usedHeapSize / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("Mono Used            ").Append((Profiler.GetMonoUsedSize() / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("Mono Heap            ").Append((Profiler.GetMonoHeapSize() / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("Total Alloc Mem      ").Append((Profiler.GetTotalAllocatedMemory() / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("System Memory        ").Append((UnityEngine.SystemInfo.systemMemorySize)).Append(" MB").AppendLine();
			m_SB.Append("Total Reserved Mem   ").Append((Profiler.GetTotalReservedMemory() / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("Total Unused Res-Mem ").Append((Profiler.GetTotalUnusedReservedMemory() / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("Graphic Memory       ").Append((UnityEngine.SystemInfo.graphicsMemorySize)).Append(" MB").AppendLine();
			
			m_SB.Append("Allocation rate      ").Append((m_AllocRate / (float)SIZE_MB).ToString("0.00")).Append(" MB").AppendLine();
			m_SB.Append("Collection frequency ").Append(m_CollectDeltaTime.ToString("0.00")).Append(" s").AppendLine();
			// Until a collection has been seen this delta is 0, and the float division then shows
			// infinity.
			m_SB.Append("Last collect delta   ").Append(m_LastCollectDeltaTime.ToString("0.000")).Append(" s (").Append((1 / m_LastCollectDeltaTime).ToString("0.0")).Append(" fps)").AppendLine();
		}
	}
}
