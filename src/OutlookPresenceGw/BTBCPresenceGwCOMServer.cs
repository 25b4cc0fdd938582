/*
 * Runs the process lifetime of an out-of-process COM server. Run registers the class factory,
 * pumps Win32 messages on the calling thread until WM_QUIT arrives, and then revokes the
 * registration. A process-wide lock count, raised by Lock and lowered by Unlock, decides when to
 * quit: when Unlock brings it to zero, it posts WM_QUIT to the thread recorded in PreMessageLoop,
 * which ends the loop. ReferenceCountedObject ties the count to object lifetime by locking in its
 * constructor and unlocking in its finalizer. A timer forces garbage collection every five
 * seconds, so finalizers of released objects run and the count can fall.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using BroadsoftCollabLib;




namespace OutlookPresenceGw
{
    /// <summary>
    /// Incements the lock count on construction
    /// and decrements it on finalization
    /// </summary>
    [ComVisible(false)]
    public class ReferenceCountedObject
    {
        public ReferenceCountedObject()
        {
            // Goes through the singleton, so every instance counts toward the same process-wide
            // total.
            BTBCPresenceGwCOMServer.Instance.Lock();
        }

        /// <summary>
        /// Runs on the finalizer thread at a time the GC chooses, which is why the server's
        /// periodic GC.Collect matters for shutdown.
        /// </summary>
        ~ReferenceCountedObject()
        {
            BTBCPresenceGwCOMServer.Instance.Unlock();
        }
    }
                

    /// <summary>
    /// Provides the process lifetime management logic
    /// for an out-of-proc/STA COM EXE server
    /// </summary>
    sealed class BTBCPresenceGwCOMServer
    {            
        private bool _bRunning;

        private uint _nMainThreadID;

        private int _nLockCnt;
        
        private Timer _gcTimer;
        private object syncRoot = new Object();

        private uint _cookieSimpleObj;        

        /// <summary>
        /// Created eagerly; the private constructor keeps any other code from making a second
        /// server.
        /// </summary>
        private static BTBCPresenceGwCOMServer _instance = new BTBCPresenceGwCOMServer();
        private BTBCPresenceGwCOMServer()
        {
        }

        public static BTBCPresenceGwCOMServer Instance
        {
            get { return _instance; }
        }            

        private static void GarbageCollect(object stateInfo)
        {
            GC.Collect();
        }


        private void PreMessageLoop()
        {            
            Guid simpleObjGuid = new Guid(BTBCPresenceGwInterface.ClassId);
            // SUSPENDED holds activation requests until CoResumeClassObjects is called, and
            // MULTIPLEUSE lets this one process serve every client activation.
            int nRet = Win32.CoRegisterClassObject(
                simpleObjGuid,
                new CSSimpleObjectClassFactory(),
                CLSCTX.LOCAL_SERVER,
                REGCLS.MULTIPLEUSE|REGCLS.SUSPENDED,
                out _cookieSimpleObj);
                        
            if (Win32.S_OK != nRet)
                throw new System.ApplicationException("CoRegisterClassObject failed w/err 0x" + nRet.ToString("X"));

            nRet = Win32.CoResumeClassObjects();

            if (Win32.S_OK != nRet)
            {
                // Revokes the registration made above, so a failed resume leaves no class object
                // registered when the exception propagates.
                if (0 != _cookieSimpleObj)
                    Win32.CoRevokeClassObject(_cookieSimpleObj);

                throw new System.ApplicationException("CoResumeClassObjects failed w/err 0x" + nRet.ToString("X"));
            }

            // Recorded so that Unlock, which may run on other threads such as the finalizer
            // thread, can post WM_QUIT to this loop's thread.
            _nMainThreadID = Win32.GetCurrentThreadId();
            
            // reset the lock count
            _nLockCnt = 0;
            // First fires after 5000 ms, then repeats every 5000 ms.
            this._gcTimer = new Timer(new TimerCallback(GarbageCollect), null, 5000, 5000);
        }
        private void RunMessageLoop()
        {
            MSG msg;
            // GetMessage returns 0 for WM_QUIT, which ends the loop. A null window handle receives
            // both window and thread messages for this thread.
            while (Win32.GetMessage(out msg, IntPtr.Zero, 0, 0) != 0)
            {
                Win32.TranslateMessage(ref msg);
                Win32.DispatchMessage(ref msg);
            }
        }
        private void PostMessageLoop()
        {
            if (0 != _cookieSimpleObj)
                Win32.CoRevokeClassObject(_cookieSimpleObj);

            if (_gcTimer != null)
                _gcTimer.Dispose();

            //
            // Give our worker threads a chance to quit
            //
            Thread.Sleep(1000);
        }

        public void Run()
        {
            // Checking and setting the flag under syncRoot makes a second concurrent Run return at
            // once instead of registering twice. The finally block clears the flag, so Run can be
            // called again after the loop ends.
            lock (syncRoot)
            {
                if (_bRunning)
                    return;

                _bRunning = true;
            }
            // These run before PreMessageLoop, so they happen before any client can reach the
            // class factory.
            LOG.InitLogFile();
            BTBCIMClient.getIMClient();

            try
            {
                PreMessageLoop();
                RunMessageLoop();                
                PostMessageLoop();
            }
            catch (Exception e)
            {
                System.Console.Write(e.ToString());
                // PostMessageLoop checks the cookie and the timer itself, so it tolerates a
                // failure at any step of PreMessageLoop. The exception is then rethrown to the
                // caller.
                PostMessageLoop();
                throw;
            }
            finally
            {
                _bRunning = false;
            }
        }


        public int Lock()
        {
            return Interlocked.Increment(ref _nLockCnt);
        }

        public int Unlock()
        {
            // Interlocked keeps the count exact when finalizer and COM threads call Lock and
            // Unlock at the same time. For example, two locks then two unlocks give 1, 2, 1, 0,
            // and only the last call posts WM_QUIT.
            int i = Interlocked.Decrement(ref _nLockCnt);

            if (0 == i)
            {
                Win32.PostThreadMessage(_nMainThreadID, Win32.WM_QUIT, UIntPtr.Zero, IntPtr.Zero);
            }

            return i;
        }

        public int GetLockCount()
        {
            return _nLockCnt;
        }
    }        
}
