using System;
using System.Runtime.InteropServices;
using System.Iec61131Lib;
using System.Threading;


namespace Eclr.Pcos
{
    /// <summary>
    /// Resource management class
    /// That handles system events, tasks and the CPU schedule handling
    /// </summary>
    public static class Resource
    {
        public static bool thrdSupp = false;

        /// <summary>
        /// The state the PLC resource is currently in.
        /// </summary>
        public static ResourceState state = ResourceState.Stopped;



        /// <summary>
        /// The system event list that is queried for the callback method to be executed 
        /// when a specific event occurs.
        /// </summary>
        public static Event[] SysEvtLst;

        /// <summary>
        /// The maximum number of system events that are handled in the system event list.
        /// During system initialization this value is stored in maxSysEvts.
        /// </summary>
        public static ushort maxSysEvts;

        /// <summary>
        ///  The max. allowed elapsed time for one load calculation period in micro seconds
        /// </summary>
        public static uint Tm2MaxLoadCalc;

        /// <summary>
        /// The elapsed counter for the current load calculation period in micro seconds
        /// </summary>
        public static uint LoadCount;

        /// <summary>
        /// Maximal possible value of LoadCount
        /// </summary>
        public static uint MaxLoadCount;

        /// <summary>
        /// The total cycle count for the default task.
        /// </summary>
        public static uint DefaultCycle;

        /// <summary>
        /// The elapsed load counter.
        /// </summary>
        private static uint cpuLoadCounter;

        /// <summary>
        /// The elapsed time for the current load calculation period in micro seconds.
        /// </summary>
        private static int currentCpuLoadTm;

        /// <summary>
        /// The min. free time in micro seconds on CPU in default task based on the max. load.
        /// </summary>
        public static uint MinFreeTick;
        public static uint MinLdTm;

        /// <summary>
        /// The max. cpu load in micro seconds.
        /// </summary>
        public static uint MaxLoadTm;

        public static uint fullCycFakt;
        public static uint usedFakt;
        public static uint nextFreeCycFakt;

        public static uint LastTime;
        public static ushort SchedPeriod;


        /// <summary>
        /// The resource initialization method.
        /// used to initialize the system event list
        /// </summary>
        public static unsafe void Init(ushort maxSysEvNum)
        {
            maxSysEvts = maxSysEvNum;
            // The list gets one more slot than requested, so an index equal to maxSysEvNum is
            // still valid.
            maxSysEvts++;
            SysEvtLst = new Event[maxSysEvts];

            SysMem2* pmem = (SysMem2*)M1_2.GetMemPtr();

            if (pmem != null)
            {
                // If any of the three load settings is zero, all four are replaced with defaults:
                // 4 ms minimum free time, 300 ms load, 800 ms maximum load and a 1 s calculation
                // window.
                if (pmem->MinFrTm == 0 || pmem->MinLdTm == 0 || pmem->MaxLdTm == 0)
                {
                    pmem->MinFrTm = 4000;
                    pmem->MinLdTm = 300000;
                    pmem->MaxLdTm = 800000;
                    pmem->LdCalcTm = 1000000;
                }

                MinFreeTick = pmem->MinFrTm;
                MinLdTm = pmem->MinLdTm;
                Tm2MaxLoadCalc = pmem->LdCalcTm;
                MaxLoadCount = Tm2MaxLoadCalc;
                MaxLoadTm = pmem->MaxLdTm;
                SchedPeriod = (ushort)pmem->ScheduleInterval;
            }

            // The factors are in units of 10 ms. With the defaults that gives fullCycFakt 100,
            // usedFakt 30 and nextFreeCycFakt 70. When pmem is null, these are computed from
            // whatever values the fields already hold.
            fullCycFakt = Tm2MaxLoadCalc / 10000;
            usedFakt = MinLdTm / 10000;
            nextFreeCycFakt = fullCycFakt - usedFakt;

            // This must be known before any Task is constructed, because the constructor only
            // creates a thread and its wait handle when threading is supported.
            thrdSupp = Environment.IsThreading();
        }

        /// <summary>
        /// The pre cycle called during runtime just before the cyclic tasks execution,
        /// that usually executes the I/O cycle.
        /// </summary>
        public static void PreCycle()
        {
            PcosDomain.PreCycle();
        }

        /// <summary>
        /// The post cycle called during runtime right after the cyclic tasks execution, 
        /// that usually executes the I/O cycle.
        /// </summary>
        public static void PostCycle()
        {
            PcosDomain.PostCycle();
        }

        /// <summary>
        /// The on Timed Event CB
        /// this method is triggered by the system timer that controls the cyclic calls to the schedule function.
        /// </summary>
        /// <param name="o"></param>
        public static void OnTimedEvent(Object o)
        {
            Schedule();
        }

        /// <summary>
        /// Create task.
        /// </summary>
        /// <param name="threadName">The runtime thread name.</param>
        /// <param name="threadType">Type of the thread.:TaskType.Cyclic for Cyclic Task; TaskType.TaskEvent for Event Task; TaskType.DefaultTask for Default Task; TaskType.ServiceTask for Service Task.</param>
        /// <param name="priority">thread priority</param>
        /// <param name="taskBody">task execution method</param>
        /// <param name="pTinfo">The pointer to the task information or <b>null</b> if no task information is used.</param>
        /// <returns></returns>
        public static unsafe Task CreateTask(string threadName, TaskType threadType, ushort priority, ThreadStart taskBody, TInfo* pTinfo)
        {
            return CreateTask(threadName, threadType, priority, taskBody, pTinfo, 0);
        }

        /// <summary>
        /// Create Task
        /// </summary>
        /// <param name="threadName">Name of the thread.</param>
        /// <param name="threadType">Type of the thread.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="taskBody">task body method.</param>
        /// <param name="pTinfo">The tinfo pointer.</param>
        /// <param name="maxStackSize">Maximum task stack size.</param>
        /// <returns></returns>
        public static unsafe Task CreateTask(string threadName, TaskType threadType, ushort priority, ThreadStart taskBody, TInfo* pTinfo, int maxStackSize)
        {
            Task task = null;
            if (taskBody != null)
            {
                // The used task counter is only incremented when a body is given; a null body
                // yields no task and a null return.
                M1_1.m1_1.usedTasks = (short)(M1_1.m1_1.usedTasks + 1);
                task = new Task(threadName, threadType, priority, pTinfo, maxStackSize);
                task.Proc = taskBody;
            }
            return task;
        }

        /// <summary>
        ///  Subscribe System Event
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="sysEvent">identifier of the system event causing the callback to be executed.</param>
        /// <param name="eventDelegate">Name of the call back method</param>
        /// <returns></returns>
        public static Event SubscribeEvent(String eventName, ushort sysEvent, ThreadStart eventDelegate)
        {
            Event evt= new Event();
            evt.Name = eventName;
            evt.EventProcess = eventDelegate;
            // sysEvent is not range checked; a later subscription to the same id replaces the
            // earlier one.
            SysEvtLst[sysEvent] = evt;

            return evt;
        }

        /// <summary>
        /// Start all tasks
        /// </summary>
        public static void StartProcess()
        {
            // Task ids are numbered from 1 in list order, which is priority order, each time the
            // process starts.
            int taskId = 1;
            Task task = Task.Anchor;
            while (task != null)
            {
                task.TaskId = taskId++;
                task.Start();
                task = task.Next;
            }

            PcosDomain.Start();
        }

        /// <summary>
        /// Stop all tasks
        /// </summary>
        public static void StopProcess()
        {
            PcosDomain.Stop();
        }

        /// <summary>
        /// Restarts the process.
        /// </summary>
        /// <param name="mode">The start event.</param>
        public static void RestartProcess(ProgramStartMode mode)
        {
            PcosDomain.Restart((ushort)mode);
        }

        /// <summary>
        /// Exits the runtime loop and stops the PLC because of an irrecoverable problem.
        /// </summary>
        /// <param name="ev">Stop reason.</param>
        private static void AbortProcess(SystemEvents ev)
        {
            // The mode flags are set before the domain abort so that the stopped state is already
            // visible while the abort is handled.
            state = ResourceState.Stopped;
            M1_1.m1_1.modeRUN = 0;
            M1_1.m1_1.modeSTOP = 1;

            PcosDomain.Abort((ushort)ev);
        }

        /// <summary>
        /// Marks all tasks for termination to end their task body loop.
        /// </summary>
        [Export]
        private static void TerminateTasks()
        {
            Task next = Task.Anchor;
            while (next != null)
            {
                next.TerminateRequest();
                next = next.Next;
            }
        }

        /// <summary>
        /// Returns the number of tasks that are currently active.
        /// </summary>
        /// <returns></returns>
        [Export]
        private static int GetActiveTasksAmount()
        {
            int count = 0;
            Task next = Task.Anchor;
            while (next != null)
            {
                if (next.Active == true)
                {
                    count++;
                }

                next = next.Next;
            }

            return count;
        }

        /// <summary>
        /// Stops the PLC due to the action of STOP VME command
        /// </summary>
        [Export]
        private static void Stop()
        {
            state    = ResourceState.Stopped;
            M1_1.m1_1.modeRUN  = 0;
            M1_1.m1_1.modeSTOP = 1;
            LoadCount    = 0;
            DefaultCycle = 0;
        }

        /// <summary>
        /// Stops the tasks due to the action of halt command
        /// </summary>
        [Export]
        private static void Halt()
        {
            M1_1.m1_1.modeRUN  = 0;
            M1_1.m1_1.modeSTOP = 0;
            M1_1.m1_1.modeHALT = 1;
            LoadCount    = 0;
            DefaultCycle = 0;
            //Halt all tasks 
            Task next = Task.Anchor;
            while (next != null)
            {
                next.Halt();
                next = next.Next;
            }
        }



        /// <summary>
        /// Watchdog initiation method externally used during warm and hot start
        /// this method sets the counters of the tasks to their defined initial value.
        /// </summary>
        [Export]
        private static void WatchdogInit()
        {
            LoadCount    = 0;
            DefaultCycle = 0;
            cpuLoadCounter = 0;
            // The load window restarts full, so the first load check comes one whole window after
            // a warm or hot start.
            currentCpuLoadTm = (int)Tm2MaxLoadCalc;

            Task next = Task.Anchor;
            while (next != null)
            {
                // Every task's watchdog is reloaded so that time spent stopped does not count
                // against it.
                next.watchdogRemain = (int)next.Watchdog;
                next = next.Next;
            }
        }

        /// <summary>
        /// Sets the resource to the running state.
        /// </summary>
        [Export]
        public static void Run()
        {
            LastTime = Environment.GetMicroTickCount();
            LoadCount    = 0;
            DefaultCycle = 0;
            M1_1.m1_1.modeRUN  = 1;
            M1_1.m1_1.modeSTOP = 0;
            M1_1.m1_1.modeHALT = 0;
            state = ResourceState.Running;
        }

        /// <summary>
        ///  Reads the current micro second tick count.
        /// </summary>
        /// <returns></returns>
        public static UInt32 GetTimeStamp()
        {
            return Environment.GetMicroTickCount();
        }

        /// <summary>
        /// Schedule cycle.
        /// </summary>
        [SkipLocalRoot()]
        [Export]
        public static unsafe void Schedule()
        {
            M1_1.m1_1.plcTick++;
            uint elapsed;
            // With SchedPeriod zero, elapsed time is measured from the micro tick counter. The
            // unsigned subtraction stays correct across counter wraparound. Otherwise every tick
            // is taken to last exactly SchedPeriod.
            if (SchedPeriod == 0)
            {
                uint now = Environment.GetMicroTickCount(); 
                elapsed = now - LastTime;
                LastTime = now;
            }
            else
            {
                elapsed = SchedPeriod;
            }

            bool useLoad = false;
            
            Task task = Task.Anchor;
            while (task != null)
            {
                // Every task's period counter is counted down on each tick, active or not, so a
                // running task's next start is already being timed while it executes.
                task.periodRemain -= (int)elapsed;

                if (task.Active == true)
                {
                    // Only an active task with Prio of 2 or more counts toward the CPU load
                    // measurement.
                    if (task.Prio >= 2)
                    {
                        useLoad = true;
                    }
                    // The watchdog is only counted down while the task is active; Invoke reloads
                    // it at each start.
                    task.watchdogRemain -= (int)elapsed;
                    // When WatchdogDisabled is set, an expired watchdog is reloaded instead of
                    // stopping the controller.
                    if (task.watchdogRemain < 0)
                    {
                        SysMem2* pmem = (SysMem2*)M1_2.GetMemPtr();
                        if (pmem->WatchdogDisabled == 0)
                        {
                            task.WatchdogElapsed();
                            // disable outputs
                            AbortProcess(SystemEvents.WatchDogExceeded);
                            // The walk stops at the first expired watchdog, so later tasks get no
                            // countdown or invocation on this tick.
                            break;
                        }
                        else
                        {
                            task.watchdogRemain = (int)task.Watchdog;
                        }
                    }
                    task = task.Next;
                }
                else
                {
                    // Inactive tasks become due once their period counter reaches zero or below.
                    // The walk runs in priority order from Anchor, so higher priority tasks are
                    // invoked first.
                    if (task.periodRemain <= 0)
                    {
                        task.Invoke();
                    }
                    task = task.Next;
                }
            }

            if (useLoad == true)
            {
                cpuLoadCounter += elapsed;
            }

            // currentCpuLoadTm counts down one load calculation window of Tm2MaxLoadCalc. When it
            // passes zero, the load accumulated in the window is published to LoadCount and
            // checked against MaxLoadTm, then both the counter and the window restart.
            currentCpuLoadTm -= (int)elapsed;
            if (currentCpuLoadTm < 0)
            {
                LoadCount = cpuLoadCounter;
                // With the defaults, more than 800000 us of busy time in a 1000000 us window, that
                // is over 80 percent, stops the controller unless the watchdog is disabled.
                if (cpuLoadCounter > MaxLoadTm)
                {
                    SysMem2* pmem = (SysMem2*)M1_2.GetMemPtr();
                    if (pmem->WatchdogDisabled == 0)
                    {
                        ErrorLog.SetError((ushort)ErrorCodes.MaximumCpuLoadExceededQualifier,
                            (ushort) ErrorCodes.MaximumCpuLoadExceededIdentifier,
                            PcosDomain.GetHandle());

                        // disable outputs
                        AbortProcess(SystemEvents.MaximumCpuLoadExceeded);
                    }
                }
                cpuLoadCounter = 0;
                currentCpuLoadTm = (int)Tm2MaxLoadCalc;
            }
        }

        /// <summary>
        /// Raises the task event.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        [Export]
        public static void RaiseTaskEvent(ushort eventId)
        {
            Task evntTask = GetTaskEvent(eventId);
            if (evntTask != null)
            {
                // The start flag must be set before Invoke, because Process ends an event task
                // without running it when the flag is not set.
                evntTask.startRequested = true;
                evntTask.Invoke();
            }
        }

        /// <summary>
        /// Processes the task event.
        /// Internal API.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        [Export]
        public static void ProcessTaskEvent(ushort eventId)
        {
            Task evntTask = GetTaskEvent(eventId);
            if (evntTask != null)
            {
                evntTask.startRequested = true;
                // Both counters are reloaded here because this path calls Process directly and
                // skips the reloads that Invoke does.
                evntTask.watchdogRemain = (int)evntTask.Watchdog;
                evntTask.periodRemain = (int)evntTask.Period;
                evntTask.Process();
            }
        }

        /// <summary>
        /// Process task event where you can select which delegates shall be executed.
        /// </summary>
        /// <param name="eventId">task event id</param>
        /// <param name="flags">execute which delegates</param>
        [Export]
        public static void ProcessTaskEvent2(ushort eventId, EventTaskProcessFlags flags)
        {
            Task evntTask = GetTaskEvent(eventId);
            if (evntTask != null)
            {
                evntTask.startRequested = true;
                evntTask.watchdogRemain = (int)evntTask.Watchdog;
                evntTask.periodRemain = (int)evntTask.Period;
    
                // Any combination of the In, Task and Out steps runs, always in that order.
                if ((flags & EventTaskProcessFlags.ProcessIn) == EventTaskProcessFlags.ProcessIn)
                {
                    if (evntTask.ProcIn != null)
                    {
                        evntTask.ProcIn();
                    }
                }
                if ((flags & EventTaskProcessFlags.ProcessTask) == EventTaskProcessFlags.ProcessTask)
                {
                    // Proc is always set, at least to the empty body, so it is called without a
                    // null check.
                    evntTask.Proc();
                }
                if ((flags & EventTaskProcessFlags.ProcessOut) == EventTaskProcessFlags.ProcessOut)
                {
                    if (evntTask.ProcOut != null)
                    {
                        evntTask.ProcOut();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the task event.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        /// <returns>The event task or null</returns>
        [Export]
        public static Task GetTaskEvent(ushort eventId)
        {
            Task evntTask = null;
            Task task = Task.Anchor;
            while (task != null)
            {
                if (task.Type == TaskType.TaskEvent)
                {
                    if (task.EventId == eventId)
                    {
                        evntTask = task;
                        break;
                    }
                }
                task = task.Next;
            }
            return evntTask;
        }

        /// <summary>
        /// Calls the system event callback methods
        /// </summary>
        /// <param name="sysEvent">system event identifier</param>
        [Export]
        private static void CallSystemEventCB(ushort sysEvent)
        {
            // Ids at or beyond the list size are ignored, as are slots with no subscriber.
            if (sysEvent < maxSysEvts)
            {
                Event evtSubscriber = SysEvtLst[sysEvent];
                if (evtSubscriber != null)
                {
                    evtSubscriber.Invoke();
                }
            }
        }

        /// <summary>
        /// Method call to external caller to invoke a system event's callback.
        /// </summary>
        /// <param name="ev">The event to be invoked.</param>
        public static void InvokeSystemEvent(SystemEvents ev)
        {
            CallSystemEventCB((ushort) ev);
        }

        /// <summary>
        /// Gets the values of the task timers in remaining time for next task invocation.
        /// </summary>
        /// <param name="values">Time return array.</param>
        /// <param name="amount">The amount of array items.</param>
        /// <returns>The amount of tasks in list.</returns>
        [Export]
        private static unsafe int GetTaskTimerRegister(int* values, int amount)
        {
            int i = 0;

            Task task = Task.Anchor;
            // At most amount entries are copied, in list order; the return value is the count
            // actually copied, not the total number of tasks.
            while ((task != null) && (i < amount))
            {
                values[i] = task.periodRemain;
                i++;
                task = task.Next;
            }

            return i;
        }

        /// <summary>
        /// Sets the values of the task timers in remaining time for next task invocation.
        /// </summary>
        /// <param name="values">Time input array.</param>
        /// <param name="amount">The amount of array items.</param>
        /// <returns>The amount of tasks in list.</returns>
        [Export]
        private static unsafe int SetTaskTimerRegister(int* values, int amount)
        {
            int i = 0;

            Task task = Task.Anchor;
            while ((task != null) && (i < amount))
            {
                task.periodRemain = values[i];
                i++;
                task = task.Next;
            }

            return i;
        }
    }

    /// <summary>
    /// SysTask class
    /// used to create, handle and manage the system task list. 
    /// </summary>
    public class Task : DcgNonGeneric
    {
        /// <summary>
        /// The next.
        /// </summary>
        public Task Next;

        /// <summary>
        /// The task name.
        /// </summary>
        public string Name;


        /// <summary>
        /// Task information structure.
        /// </summary>
        public unsafe TInfo* pTinfo;


        /// <summary>
        /// Runtime thread object.
        /// </summary>
        public Thread Thread;

        /// <summary>
        /// Optional: Any data input handling delegate method of the task execution.
        /// </summary>
        public ThreadStart ProcIn;

        /// <summary>
        /// The task's main execution delegate method.
        /// </summary>
        public ThreadStart Proc;

        /// <summary>
        /// Optional: Any data output handling delegate method of the task execution.
        /// </summary>
        public ThreadStart ProcOut;
 
        /// <summary>
        /// Denotes the task type: Cyclic, EventTask, Service or Default Task.
        /// </summary>
        public TaskType Type;

        /// <summary>
        /// The task period: Time interval between task invocations. 
        /// </summary>
        public uint Period;

        /// <summary>
        /// The watchdog timeout in microseconds.
        /// </summary>
        public uint Watchdog;

        /// <summary>
        /// The event id for event tasks.
        /// </summary>
        public ushort EventId;

        /// <summary>
        /// The task execution priority.
        /// </summary>
        public ushort Prio;

        /// <summary>
        /// User callback function that is invoked at the end of cyclic task.
        /// </summary>
        public ThreadStart CBEndOfTask;

        /// <summary>
        /// The task state.
        /// </summary>
        public bool Active;

        /// <summary>
        /// The task synchronization primitive.
        /// </summary>
        public AutoResetEvent Are;

        /// <summary>
        /// Elapsed watchdog time.
        /// </summary>
        public int watchdogRemain;

        /// <summary>
        /// Elapsed task cycle time.
        /// </summary>
        public int periodRemain;

        public bool startRequested;

        public bool haltRequested;

        public bool abortRequested;

        /// <summary>
        /// Identifier used to identify the task.
        /// </summary>
        public int TaskId;


        /// <summary>
        /// The task anchor.
        /// </summary>
        public static Task Anchor;

        /// <summary>
        /// Initializes a new instance of the <see cref="Task"/> class, 
        /// used to create task objects
        /// </summary>
        /// <param name="tName">name of the task to be created</param>
        /// <param name="tType">type of the task(cyclic, event task, ...)</param>
        /// <param name="tPrio">the priority of the task to be created</param>
        public unsafe Task(string tName, TaskType tType, ushort tPrio, TInfo* tInfo, int maxStack)
        {
            Proc = emptyBody;
            Name = tName;
            Type = tType;
            Prio = tPrio;
            pTinfo = tInfo;

            // The default watchdog and event task period are set to the largest int value, so the
            // int copies stay positive and effectively never expire.
            Watchdog    = 0x7fffffff;
            watchdogRemain = (int)Watchdog;
            if (Type == TaskType.TaskEvent)
            {
                
                Period = 0x7fffffff;
                periodRemain = (int)Period;
            }

            if (Type == TaskType.ServiceTask)
            { 
                Period = 100000; // 100ms
                periodRemain = (int)Period;
            }

            if (Resource.thrdSupp == true)
            {
                // Priority is capped at 18 before it is used as a thread priority. The value
                // stored in TInfo is inverted as 18 - Prio, so a higher Prio shows as a lower
                // number there.
                if (Prio > 18)
                {
                    Prio = 18;
                }

                Are = new AutoResetEvent(false);
                Thread = new Thread(taskBody, maxStack);
                Thread.Priority = (ThreadPriority)Prio;

            }
            unsafe
            {
                if (pTinfo != null)
                {
                    // max. length of name  including \0
                    pTinfo->NameStr.maximumLength = 35;
                    pTinfo->NameStr.Init(Name);
                    pTinfo->Prio = (ushort)(18 - Prio);

                    pTinfo->usCurDel = 0;
                    // Minimum values start at the largest value their type can hold, so the first
                    // measurement always replaces them.
                    pTinfo->usMinDel = 0xffffffff;
                    pTinfo->usMaxDel = 0;

                    pTinfo->msCurDel = 0;
                    pTinfo->msMinDel = 0xffff;
                    pTinfo->msMaxDel = 0;

                    pTinfo->usCurDur = 0;
                    pTinfo->usMinDur = 0xffffffff;
                    pTinfo->usMaxDur = 0;

                    pTinfo->msCurDur = 0;
                    pTinfo->msMinDur = 0xffff;
                    pTinfo->msMaxDur = 0;
                }
            }


            // The task is linked into the global list as the last step of construction, so it is
            // scheduled by the next Schedule tick.
            insertTask(this);
        }

        /// <summary>
        /// Addds the proc I  and procO delegates 
        /// </summary>
        public void AddProcIO(ThreadStart taskIn, ThreadStart taskOut)
        {
            ProcIn = taskIn;
            ProcOut = taskOut;
        }

        /// <summary>
        /// Invoke the task thread and set task object to active.
        /// </summary>
        public void Invoke()
        {
            Active = true;

            watchdogRemain = (int)Watchdog;
            periodRemain = (int)Period;

            // With a thread, Invoke only signals it and Process runs on that thread. Without
            // threads, the task runs synchronously inside the caller, for example the Schedule
            // tick.
            if (Are != null)
            {
                Are.Set();
                return;
            }
            PcosDomain.ProcessBegin(this);
            Process();
        }

        /// <summary>
        /// Task execution method to be called when the task is signaled
        /// to be called by Operating System.
        /// </summary>
        public unsafe void Process()
        {
            uint beginUs;

            beginUs = Environment.GetMicroTickCount();

            haltRequested = false;


            // An event task woken without a start request, such as by a plain period expiry, is
            // marked inactive and does not run.
            if (Type == TaskType.TaskEvent)
            {
                if (startRequested == false)
                {
                    Active = false;
                    return;
                }
                startRequested = false;
            }
            unsafe
            {
                if (pTinfo != null)
                {
                    // The delay is measured as the time since periodRemain was reloaded.
                    // periodRemain has usually gone negative by now, so elapsedTm can be larger
                    // than Period.
                    uint elapsedTm = Period - (uint)periodRemain;
                    if (elapsedTm < pTinfo->usMinDel)
                    {
                        pTinfo->usMinDel = elapsedTm;
                    }

                    if (elapsedTm > pTinfo->usMaxDel)
                    {
                        pTinfo->usMaxDel = elapsedTm;
                    }

                    pTinfo->usCurDel = elapsedTm;

                    if (M2_1.m2_1.DisMsCalc == 0)
                    {
                        // The millisecond copies are truncated to 16 bits and wrap for values of
                        // 65536 ms or more.
                        pTinfo->msMinDel = (ushort)(pTinfo->usMinDel / 1000);
                        pTinfo->msMaxDel = (ushort)(pTinfo->usMaxDel / 1000);
                        pTinfo->msCurDel = (ushort)(pTinfo->usCurDel / 1000);
                    }
                }
            }

            if (ProcIn != null)
            {
                ProcIn();
            }

            Proc();

            if (ProcOut != null)
            {
                ProcOut();
            }

            uint endUs = Environment.GetMicroTickCount() - beginUs;

            unsafe
            {
                if (pTinfo != null)
                {
                    if (endUs < pTinfo->usMinDur)
                    {
                        pTinfo->usMinDur = endUs;
                    }

                    if (endUs > pTinfo->usMaxDur)
                    {
                        pTinfo->usMaxDur = endUs;
                    }

                    pTinfo->usCurDur = endUs;
                    
                    if (M2_1.m2_1.DisMsCalc == 0)
                    {
                        pTinfo->msMinDur = (ushort)(pTinfo->usMinDur / 1000);
                        pTinfo->msMaxDur = (ushort)(pTinfo->usMaxDur / 1000);
                        pTinfo->msCurDur = (ushort)(pTinfo->usCurDur / 1000);
                    }

                    if (M2_1.m2_1.EnableStackCalc == 1)
                    {
                        if (Resource.thrdSupp == true)
                        {
                            pTinfo->maxStack = (ushort)(Helper.GetStackConsumption(Thread.ManagedThreadId));
                        }
                        else
                        {
                            pTinfo->maxStack = (ushort)(Helper.GetStackConsumption(0));
                        }
                    }
                }
            }

            if (Type == TaskType.DefaultTask)
            {
                // Free time scales the last run time by the ratio of unused to used load budget.
                // With the defaults, fullCycFakt is 100 and usedFakt is 30, so a run of 3000 us
                // gives 3000 * 70 / 30 = 7000 us of free time before the next run. The value is
                // raised to at least MinFreeTick.
                uint curFree = Resource.usedFakt == 0 ? 0 : endUs * (Resource.fullCycFakt - Resource.usedFakt) / Resource.usedFakt;
                if (curFree < Resource.MinFreeTick)
                {
                    curFree = Resource.MinFreeTick;
                }

                periodRemain = (int)curFree;
                // Period is set to run time plus free time so that the delay statistics computed
                // at the next run, Period - periodRemain, measure against this gap.
                Period = endUs + curFree;
                Resource.DefaultCycle = Period;
                // After a halt request the default task is made due again one microsecond later,
                // so it does not wait out a long free gap.
                if (haltRequested == true)
                {
                    periodRemain = 1;  // i.e. microseconds
                    Period = 1;
                }
            }
            // Active is cleared before the end-of-task callback, so Schedule may already consider
            // the task finished while the callback runs.
            Active = false;

            if (CBEndOfTask != null)
            {
                CBEndOfTask();
            }
        }

        /// <summary>
        /// Start thread
        /// </summary>
        public void Start()
        {
            if (Thread != null)
            {
                Thread.Start();
            }
        }

        public void TerminateRequest()
        {
            if (Are != null)
            {
                abortRequested = true;
                Are.Set();
            }
        }

        /// <summary>
        /// Halts the task due to the action of halt command
        /// </summary>
        public void Halt()
        {
            watchdogRemain = (int)Watchdog;
            haltRequested = true;
        }

        /// <summary>
        ///  Sets the watch dog.
        /// </summary>
        /// <param name="wdTimeMicoSeconds">The wd time, if it is 0, the previously set watchdog time is kept.</param>
        public unsafe void SetWatchdog(uint wdTimeMicoSeconds)
        {
            // Zero keeps the current watchdog time, but the remaining time is reloaded either way.
            if (wdTimeMicoSeconds != 0u)
            {
                Watchdog = wdTimeMicoSeconds;
            }
            watchdogRemain = (int)Watchdog;

            unsafe
            {
                if (pTinfo != null)
                {
                    pTinfo->msWd = (ushort)(Watchdog / 1000);
                    pTinfo->usWd = Watchdog;
                }
            }
        }

        /// <summary>
        /// Sets the task period time.
        /// </summary>
        /// <param name="tPeriodMicoSeconds">The task period time.</param>
        public unsafe void SetTaskPeriod(uint tPeriodMicoSeconds)
        {
            Period = tPeriodMicoSeconds;

            unsafe
            {
                if (pTinfo != null)
                {
                    pTinfo->msPeriod = (ushort)(Period / 1000);
                    pTinfo->usPeriod = Period;
                }
            }
        }

        /// <summary>
        /// Sets the identifier of the event task.
        /// </summary>
        /// <param name="eventTaskId">The event task id.</param>
        public void SetEventTaskIdentifier(ushort eventTaskId)
        {
            EventId = eventTaskId;
        }

        /// <summary>
        /// Sets the end of task callback method. This method will be called at the end of every task cycle.
        /// </summary>
        /// <param name="callback">The callback.</param>
        [Export]
        public void SetEndOfTaskCB(ThreadStart callback)
        {
            CBEndOfTask = callback;
        }


        /// <summary>
        /// Empty Body for Init purposes.
        /// </summary>
        private static void emptyBody()
        {

        }

        /// <summary>
        /// The task body method that is invoked during task process execution and synch primitive is signaled.
        /// </summary>
        private void taskBody()
        {
            while (true)
            {
                // The thread blocks until Invoke or TerminateRequest signals it. An abort request
                // is checked before each run, so a pending termination prevents one further run.
                Are.WaitOne();

                if (abortRequested == true)
                {
                    return;
                }

                Process();
            }
        }

        /// <summary>
        /// The task inserting method.
        /// </summary>
        /// <param name="task">Task to be inserted in the task list.</param>
        private static void insertTask(Task task)
        {
            Task next = Task.Anchor;
            Task previous = next;

            while (next != null)
            {
                // Strict comparison places a new task after existing tasks of equal priority, so
                // the list stays in descending Prio order and creation order breaks ties.
                if (task.Prio > next.Prio)
                {
                    break; // found
                }

                previous = next;
                next = next.Next;
            }

            task.Next = next;
            // When the loop breaks at the first node, or the list is empty, the new task becomes
            // the anchor; otherwise it is linked after previous.
            if (next == Task.Anchor)
            {
                Task.Anchor = task;
            }
            else
            {
                previous.Next = task;
            }
        }

        /// <summary>
        /// Debugging purpose method to print all tasks in task symbol table
        /// </summary>
        public static void printTaskList()
        {
            Task next = Task.Anchor;
            while (next != null)
            {
                System.Diagnostics.Debug.WriteLine(next.ToString());
                next = next.Next;
            }
        }

        /// <summary>
        /// Running counters, min/max statistics, the end-of-task callback and a pending start
        /// request are carried over from the given task onto this one. Name, period, watchdog and
        /// delegates are kept.
        /// </summary>
        public override void Change(object o)
        {
            Task newTask = (Task)o;

            periodRemain = newTask.periodRemain;
            watchdogRemain = newTask.watchdogRemain;

            unsafe
            {
                if (pTinfo != null && newTask.pTinfo != null)
                {
                    pTinfo->usMinDel = newTask.pTinfo->usMinDel;
                    pTinfo->usMaxDel = newTask.pTinfo->usMaxDel;

                    pTinfo->usMinDur = newTask.pTinfo->usMinDur;
                    pTinfo->usMaxDur = newTask.pTinfo->usMaxDur;
                }
            }

            CBEndOfTask = newTask.CBEndOfTask;
            startRequested = newTask.startRequested;
        }

        public unsafe void WatchdogElapsed()
        {
            IecString80 taskName = new IecString80();
            // The error record length is the string length plus one for the terminator.
            IecStringEx.Copy(Name, ref taskName.s); 

            ErrorLog.SetError((ushort)ErrorCodes.WatchdogErrorQualifier, 
                        (ushort)ErrorCodes.WatchdogErrorIdentifier, 
                        PcosDomain.GetHandle(),
                        257, 
                        taskName.s.GetIecString(), 
                        (ushort)(taskName.s.currentLength+1));
            // After a watchdog error, the task's period counter is set to zero so it counts as
            // due.
            periodRemain = 0;
        }
    }


    /// <summary>
    /// The layout of SysMem1 is mapped onto a shared memory area, so field offsets must not change.
    /// </summary>
    [AT_M1(0, 16)]
    public static class M1_1
    {
        public static SysMem1 m1_1;

        /// <summary>
        /// The runtime supplies the pointer to this M1 area; the body only returns null.
        /// </summary>
        public static unsafe void* GetMemPtr()
        {
            return null;
        }
    }


    /// <summary>
    /// Pragma parameters used for vme group creation.
    /// </summary>
    public enum PragmaTargets : int
    {
        Variables = 1,
        VariableGroups = 2,
        Pous = 4,
        All = 1 + 2 + 4
    }


    #region Emitted Interfaces and Structs

    [PlcVisibleAttribute(true)]
    public interface IArrayBoundaryErrorEvent
    {
        void ArrayBoundaryError();
    }

    [PlcVisibleAttribute(true)]
    public interface IColdStartEvent
    {
        void ColdStart();
    }

    [PlcVisibleAttribute(true)]
    public interface ICpuOverloadErrorEvent
    {
        void CpuOverloadError();
    }

    [PlcVisibleAttribute(true)]
    public interface IDivisionByZeroErrorEvent
    {
        void DivisionByZeroError();
    }

    [PlcVisibleAttribute(true)]
    public interface IHotStartEvent
    {
        void HotStart();
    }

    [Native()]
    public struct IOGroup
    {
        public ushort[] param;
        public UInt32 addr;
        public UInt32 size;
    }


    [PlcVisibleAttribute(true)]
    public interface IStackOverflowErrorEvent
    {
        void StackOverflowError();
    }

    [PlcVisibleAttribute(true)]
    public interface IStopEvent
    {
        void Stop();
    }

    [PlcVisibleAttribute(true)]
    public interface IStringErrorEvent
    {
        void StringError();
    }

    [PlcVisibleAttribute(true)]
    public interface IWarmStartEvent
    {
        void WarmStart();
    }

    [PlcVisibleAttribute(true)]
    public interface IWatchdogErrorEvent
    {
        void WatchdogError();
    }


    [Native()]
    public struct IecStringHead
    {
        public short    Capacity;
        public short    Length;
    }


    #endregion


    #region VME control types

    public enum ProgramStartMode : ushort
    {
        ColdStart = 0,
        WarmStart = 1,
        HotStart = 2
    }

    #endregion

    /// <summary>
    /// Fields are read by offset from a shared area; offsets and sizes are part of the layout
    /// contract.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct Sys2Mem2
    {
        [FieldOffset(0)]
        public byte DisMsCalc;

        [FieldOffset(1)]
        public byte EnableStackCalc;
    }


    /// <summary>
    /// This layout is read by offset from shared memory; fields must keep their offsets and the 64
    /// byte size.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 64)]
    public struct SysMem2
    {
        [FieldOffset(0)]
        public ushort   usTickPerSec;
        [FieldOffset(2)]
        public ushort   SchedCorrection;
        
        [FieldOffset(4)]
        public  UInt32  MaxErr;
        [FieldOffset(8)]
        public  UInt32  NumErr;

        [FieldOffset(12)]
        public short    maxTask;
        [FieldOffset(14)]
        public short    MaxSysTasks;

        [FieldOffset(16)]
        public byte     On;
        [FieldOffset(17)]
        public byte     Ld;
        [FieldOffset(18)]
        public byte     Force;
        [FieldOffset(19)]
        public byte     Bp;

        [FieldOffset(20)]
        public byte     Pf;
        [FieldOffset(22)]
        public ushort   MinFrTm;

        [FieldOffset(24)]
        public  UInt32  MinLdTm;
        [FieldOffset(28)]
        public  UInt32  MaxLdTm;
        [FieldOffset(32)]
        public  UInt32  LdCalcTm;

        [FieldOffset(36)]
        public  UInt32  ScheduleInterval;
        [FieldOffset(40)]
        public byte     WatchdogDisabled;
    }

    [StructLayout(LayoutKind.Explicit, Size = 12)]
    public struct SysMem1
    {
        [FieldOffset(0)]
        public UInt32 plcTick;

        [FieldOffset(4)]
        public short usedTasks;

        [FieldOffset(6)]
        public byte modeSTOP;
        [FieldOffset(7)]
        public byte modeRUN;
        [FieldOffset(8)]
        public byte modeHALT;
    }



    /// <summary>
    /// The resource running state
    /// </summary>
    public enum ResourceState : ushort
    {
        /// <summary>
        /// The unloaded sate
        /// </summary>
        Unloaded = 0,
        /// <summary>
        /// The stopped state
        /// </summary>
        Stopped = 1,
        /// <summary>
        /// The loaded state
        /// </summary>
        Loaded = 2,
        /// <summary>
        /// The running state, this is the state during runtime.
        /// </summary>
        Running = 3
    }


    /// <summary>
    /// Task type.
    /// </summary>
    public enum TaskType : ushort
    {
        /// <summary>
        /// Specifies that a task is a periodic task.
        /// </summary>
        Cyclic = 1,
        /// <summary>
        /// Task type to define a task being executed triggered by an event.
        /// </summary>
        TaskEvent = 2,
        /// <summary>
        /// The CPU default task type.
        /// </summary>
        DefaultTask = 3,
        /// <summary>
        /// The CPU service task type.
        /// </summary>
        ServiceTask = 4
    }

    /// <summary>
    /// Event task process flags.
    /// </summary>
    [Flags]
    public enum EventTaskProcessFlags : int
    {
        /// <summary>
        /// no execution of any delegate
        /// </summary> 
        Nothing = 0x0,
        /// <summary>
        /// Process the in delegate.
        /// </summary> 
        ProcessIn = 0x1,
        /// <summary>
        /// Process the task delegate.
        /// </summary> 
        ProcessTask = 0x2,
        /// <summary>
        /// Process the out delegate.
        /// </summary> 
        ProcessOut = 0x4,
    }

    /// <summary>
    /// Fixed 128 byte layout. NameStr starts at offset 88, so fields added before it must fit below
    /// that offset.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 128)]
    public struct TInfo : IDcgNonGeneric
    {
        [FieldOffset(0)]
        public ushort Stacks;
        [FieldOffset(2)]
        public ushort Prio;

        [FieldOffset(4)]
        public uint usPeriod;
        [FieldOffset(8)]
        public uint usWd;
        [FieldOffset(12)]
        public ushort msPeriod;
        [FieldOffset(14)]
        public ushort msWd;

        [FieldOffset(16)]
        public uint usMinDur;
        [FieldOffset(20)]
        public uint usMaxDur;
        [FieldOffset(24)]
        public uint usCurDur;

        [FieldOffset(28)]
        public uint usMinDel;
        [FieldOffset(32)]
        public uint usMaxDel;
        [FieldOffset(36)]
        public uint usCurDel;

        [FieldOffset(40)]
        public ushort msMinDur;
        [FieldOffset(42)]
        public ushort msMaxDur;
        [FieldOffset(44)]
        public ushort msCurDur;
        [FieldOffset(46)]
        public ushort msMinDel;
        [FieldOffset(48)]
        public ushort msMaxDel;
        [FieldOffset(50)]
        public ushort msCurDel;

        [FieldOffset(52)]
        public ushort maxStack;


        [FieldOffset(88)]
        public IecStringEx NameStr;             
    }

    [StructLayout(LayoutKind.Explicit, Size = 6)]
    public struct RedundancyDiag
    {
        [FieldOffset(0)]
        public short uRole;
        [FieldOffset(2)]
        public short uSyncLink;
        [FieldOffset(4)]
        public short uSwitchCount;
    }

    /// <summary>
    /// System Events enumeration used to subscribe to system callbacks.
    /// </summary>
    public enum SystemEvents : ushort
    {
        /// <summary>
        /// The cold start system event
        /// </summary>
        ColdStart = 0, 
        
        /// <summary>
        /// The warm start system event.
        /// </summary>
        WarmStart = 1,
        
        /// <summary>
        /// The hot start system event.
        /// </summary>
        HotStart = 2,
        
        /// <summary>
        /// The stop system event.
        /// </summary>
        Stop,
        
        /// <summary>
        /// Watch dog exceeded system event.
        /// </summary>
        WatchDogExceeded,
        
        /// <summary>
        /// The maximum CPU load exceeded system event.
        /// </summary>
        MaximumCpuLoadExceeded,
        
        /// <summary>
        ///  The division by zero system event.
        /// </summary>
        ExcDiv0,

        /// <summary>
        ///  The stack overflow system event.
        /// </summary>
        ExcStack,

        /// <summary>
        ///  The array bounds system event.
        /// </summary>
        ExcBound,

        /// <summary>
        ///  The invalid string operation system event
        /// </summary>
        ExcString,

        /// <summary>
        /// The system error event.
        /// </summary>
        ExcSystem,

        /// <summary>
        /// The retain master initialization event.
        /// </summary> 
        RetainMasterInit,

        /// <summary>
        /// The clear outputs event.
        /// </summary>
        ClrOut,

        /// <summary>
        /// Additional system event.
        /// </summary>
        OEM32 = 32,

        /// <see cref="OEM32"/>
        OEM33,

        /// <see cref="OEM32"/>
        OEM34,

        /// <see cref="OEM32"/>
        OEM35,

        /// <see cref="OEM32"/>
        OEM36,

        /// <see cref="OEM32"/>
        OEM37,

        /// <see cref="OEM32"/>
        OEM38,

        /// <see cref="OEM32"/>
        OEM39,

        /// <see cref="OEM32"/>
        OEM40,

        /// <see cref="OEM32"/>
        OEM41,

        /// <see cref="OEM32"/>
        OEM42,

        /// <see cref="OEM32"/>
        OEM43,

        /// <see cref="OEM32"/>
        OEM44,

        /// <see cref="OEM32"/>
        OEM45,

        /// <see cref="OEM32"/>
        OEM46,

        /// <see cref="OEM32"/>
        OEM47,

        /// <see cref="OEM32"/>
        OEM48,

        /// <see cref="OEM32"/>
        OEM49,

        /// <see cref="OEM32"/>
        OEM50,

        /// <see cref="OEM32"/>
        OEM51,

        /// <see cref="OEM32"/>
        OEM52,

        /// <see cref="OEM32"/>
        OEM53,

        /// <see cref="OEM32"/>
        OEM54,

        /// <see cref="OEM32"/>
        OEM55,

        /// <see cref="OEM32"/>
        OEM56,

        /// <see cref="OEM32"/>
        OEM57,

        /// <see cref="OEM32"/>
        OEM58,

        /// <see cref="OEM32"/>
        OEM59,


        /// <see cref="OEM32"/>
        OEM61 = 61,

        /// <see cref="OEM32"/>
        OEM62,

        /// <see cref="OEM32"/>
        OEM63,

        /// <see cref="OEM32"/>
        OEM64,


        /// <summary>
        /// This is one past OEM64, so its value is 65.
        /// </summary>
        MaxSystemEvents
    }

    [AT_M2(0, 4)]
    public static class M2_1
    {
        public static Sys2Mem2 m2_1;

        /// <summary>
        /// The runtime supplies the pointer to this M2 area; the body only returns null.
        /// </summary>
        public static unsafe void* GetMemPtr()
        {
            return null;
        }
    }
}
