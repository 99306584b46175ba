/*
 * Wraps a WaitCallback and its argument as a job whose progress can be tracked. SetFunction stores
 * the call, and Invoke runs it while moving the state from Wait through Prosessing to Done. Clear
 * returns every field to its initial values so the object can be reused.
 */
using System;
using System.Threading;

namespace Galvitia
{
    /*
     * ThreadPool管理用に使用するジョブクラス
     */
    public class Job {

        public enum JobState
        {
            Wait,
            Prosessing,
            Done
        }

        JobState m_state;
        bool m_isError;
        int m_jobFlagMask;
        /// <summary>
        /// This stays null until SetFunction is called, and Invoke with no function still ends in
        /// Done without an error.
        /// </summary>
        WaitCallback m_func;
        object m_arg;

        public Job()
        {
            this.Clear();
        }

        public void Clear()
        {
            m_state = JobState.Wait;
            m_isError = false;
            m_jobFlagMask = 0;
            m_func = null;
            m_arg = null;
        }

        /*
         * 実行するスレッド関数の登録
         * @param   func    実行する関数
         * @param   arg     実行する関数への引数
         */
        public void SetFunction(WaitCallback func, object arg)
        {
            m_func = func;
            m_arg = arg;
        }

        /*
         * 関数の実行
         */
        public void Invoke()
        {
            m_state = JobState.Prosessing;
            
            // Any exception from the callback is caught and only recorded in m_isError, so Invoke
            // always reaches Done and the exception itself is discarded.
            try
            {
                if(m_func != null) m_func( m_arg );
            }
            catch(Exception)
            {
                m_isError = true;
            }
            
            m_state = JobState.Done;
        }

        /*
         * ジョブがまだ何の処理もしていないならtrueを返す
         */
        public bool IsWait()
        {
            return (m_state == JobState.Wait);
        }
        
        /*
         * ジョブが処理中ならtrueを返す
         */
        public bool IsProcessing()
        {
            return (m_state == JobState.Prosessing);
        }
        
        /*
         * ジョブの処理が終了しているならtrueを返す
         */
        public bool IsDone()
        {
            return (m_state == JobState.Done);
        }

        /*
         * エラーが置きているならtrue
         */
        public bool IsError()
        {
            return m_isError;
        }

        /*
         * ユーザーがフラグをセット出来る
         */
        public void SetJobFlagMask( int flagMask )
        {
            // The mask is stored and returned unchanged, and the job itself never reads it.
            m_jobFlagMask = flagMask;
        }
        
        /*
         * ユーザーがセットしたフラグを取得出来る
         */
        public int GetJobFlagMask()
        {
            return m_jobFlagMask;
        }
    }
}
