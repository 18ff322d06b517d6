/*
 * Keeps committed world-state transactions in a dictionary keyed by id and guarded by lockObject.
 * After each commit it trims the dictionary to the newest transaction and a bounded chain of its
 * ancestors. RequestState looks committed states up by id. SaveState writes each stored dump as a
 * zip entry named by its id, plus a meta file naming the state to resume. LoadState rebuilds the
 * dictionary from those files and can move TimeFlow to that state.
 */
using StepBack.ActionFactories;
using StepBack.Game;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Threading.Tasks;

namespace StepBack.WorldEmulator
{
    public static class TransactionManager
    {
        public static object lockObject = new object();

        public static Task TransactionRasterTask = null;
        public static bool TransactionRasterRunning = false;

        /// <summary>
        /// Read and changed under lockObject. Reset swaps in a new dictionary rather than clearing
        /// this one, so a reference taken earlier keeps the old entries.
        /// </summary>
        public static volatile Dictionary<long, WorldStateTransaction> LivingStates = new Dictionary<long, WorldStateTransaction>();
        
        public static void Reset()
        {
            // Dumps are generated before the dictionary is replaced, while the transactions are
            // still reachable through it.
            DumpLivingStates();
            lock (lockObject)
                LivingStates = new Dictionary<long, WorldStateTransaction>();
        }

        public static void DumpLivingStates()
        {
            lock (lockObject)
            {
                foreach (var livingState in LivingStates)
                    livingState.Value.GenerateDump();
            }
        }

        /// <summary>
        /// Empties the store and then advances time one step, all while holding lockObject.
        /// </summary>
        public static void PurgeLivingStates()
        {
            lock (lockObject)
            {
                LivingStates.Clear();
                TimeFlow.PerformStep();
            }
        }

        public static void CommitState(WorldStateTransaction wst)
        {
            var id = wst.Id;
            lock (lockObject)
            {
                // Clearing Next keeps the stored transaction from referencing the state built
                // after it.
                wst.Next = null;
                LivingStates[id] = wst;
            }
            // Trimming runs after the new transaction is stored, so that transaction is the head
            // the kept chain starts from.
            Recycle(wst);
        }

        public static WorldState RequestState(long id)
        {
            WorldState state = null;

            lock (lockObject)
            {
                WorldStateTransaction wst;
                // An id that is not stored gives null, and so does a stored transaction without a
                // committed state.
                if (LivingStates.TryGetValue(id, out wst))
                {
                    state = wst.ComittedState; // Either HIT or MISS, defaults to NULL
                }
            }

            return state;
        }

        /// <summary>
        /// Keeps head plus up to ChainSize - 1 ancestors, found through each committed state's
        /// PrevWorldStateId, and removes every other entry. With ChainSize 16 and a full history,
        /// the newest 16 stay. With ChainSize 0 the walk does not run and only head stays. Every
        /// transaction walked must have a committed state.
        /// </summary>
        public static void Recycle(WorldStateTransaction head)
        {
            lock (lockObject)
            { // Get a list of all states from chain used to make the newest state,
                List<WorldStateTransaction> chain = new List<WorldStateTransaction>();
                chain.Add(head);

                var cursor = head;
                for (int i = 0; i < TimeFlow.ChainSize - 1; i++)
                { // BASE
                    var comstate = cursor.ComittedState;
                    var prevState = comstate.PrevWorldStateId;
                    WorldStateTransaction nextTransaction;
                    if (LivingStates.TryGetValue(prevState, out nextTransaction))
                    {
                        cursor = nextTransaction;
                        chain.Add(cursor);
                    }
                    else
                    {// Last State Found...
                        // The walk ends at the first ancestor no longer stored.
                        break;
                    }
                }

                // Update the LivingStates excludes the chain base, leaving everything else...
                var allStates = LivingStates.Values.ToList();
                // Removal runs over the copied list because a Dictionary cannot be changed while
                // its own Values are being enumerated.
                for (int i = 0; i < allStates.Count; i++)
                {
                    var currentState = allStates[i];
                    if (!chain.Contains(currentState)) LivingStates.Remove(currentState.Id);
                }
            }
        }

        /// <summary>
        /// Writes up to three files in the session directory, named from name. The first is a JSON
        /// diagnostic of one transaction, written only in debug mode. The second is a zip of every
        /// stored dump, and the third is a meta file holding the id LoadState resumes from.
        /// </summary>
        public static void SaveState(string name = "ram")
        {
            lock (lockObject)
            {
                var path = Path.Combine(Globals.sessionDir, name + ".diag");
                var metapath = Path.Combine(Globals.sessionDir, name + ".meta");
                var binpath = Path.Combine(Globals.sessionDir, name + ".bin");

                // Takes the last of Values in the dictionary's enumeration order; an empty store
                // throws here.
                var lastTransaction = LivingStates.Values.Last(); // Latest Transaction

                if (GameEngine.Debug)
                {
                    var jsonSerializer = new Newtonsoft.Json.JsonSerializer();
                    jsonSerializer.Converters.Add(new Newtonsoft.Json.Converters.JavaScriptDateTimeConverter());
                    jsonSerializer.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                    using (StreamWriter Temp = new StreamWriter(path))
                        using (Newtonsoft.Json.JsonWriter Writer = new Newtonsoft.Json.JsonTextWriter(Temp))
                            jsonSerializer.Serialize(Writer, lastTransaction);
                }

                using (var ms = new MemoryStream())
                {
                    using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, false))
                    {
                        foreach (long key in LivingStates.Keys)
                        {
                            var entry = archive.CreateEntry(key.ToString());
                            var dump = LivingStates[key];
                            // A missing dump is generated here. Each dump is set to null after
                            // being copied into the archive, so its bytes are not kept in memory.
                            if(dump.StateDump == null)
                                dump.GenerateDump();
                            using (var memoryStream = new MemoryStream(dump.StateDump))
                            using (var entryStream = entry.Open())
                                memoryStream.CopyTo(entryStream);
                            dump.StateDump = null;
                        }
                    }
                    // The archive is disposed before ms is read so that its central directory is
                    // written. MemoryStream.ToArray still works after the archive has closed the
                    // stream.
                    File.WriteAllBytes(binpath, ms.ToArray());
                }

                // The current state's parent id is used when that id is stored. Otherwise the last
                // stored key is used, which is 0 for an empty key set.
                long? meta = TimeFlow.getCurrentState().PrevWorldStateId;
                var containsMeta = meta == null ? false : LivingStates.Keys.Contains(meta.Value);
                if(!containsMeta) meta = LivingStates.Keys.LastOrDefault();
                if (!meta.HasValue) { throw new Exception("SaveState function failed catastrophically. This error is not part of the Eternal Degrade scenario."); }
                File.WriteAllText(metapath, $"{meta}");
            }
        }

        /// <summary>
        /// Clears the store before reading, so a missing or unreadable file leaves it empty. Each
        /// entry name must parse as an Int64 id, and its bytes build a new WorldStateTransaction.
        /// The meta file gives the head id from which the ancestor chain is walked.
        /// </summary>
        public static long LoadState(bool jump = true, string name = "ram")
        {
            lock (lockObject)
            {
                LivingStates.Clear();
                var binpath = Path.Combine(Globals.sessionDir, name + ".bin");
                var metapath = Path.Combine(Globals.sessionDir, name + ".meta");
                using (FileStream zipToOpen = File.OpenRead(binpath))
                {
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Read, false))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            using (Stream fileStream = entry.Open())
                            {
                                using (MemoryStream memoryStream = new MemoryStream())
                                {
                                    fileStream.CopyTo(memoryStream);
                                    byte[] bytes = memoryStream.ToArray();
                                    long id = Convert.ToInt64(entry.Name);
                                    var wst = new WorldStateTransaction(id, bytes);
                                    LivingStates[id] = wst;
                                }
                            }
                        }
                    }
                }
                var metaText = File.ReadAllText(metapath);
                long entryWorldStateId = Convert.ToInt64(metaText);
                RebuildRecycleQueueFromHead(entryWorldStateId);

                // With jump, TimeFlow moves to the head id and a context transition is scheduled
                // for SB.Rationale. Without it, only the id is returned.
                if (jump)
                {
                    TimeFlow.JumpToState(entryWorldStateId);
                    ActionFactory.ScheduleContextTransition(SB.Rationale, false, false);
                }

                return entryWorldStateId;
            }
        }

        /// <summary>
        /// Follows PrevWorldStateId links from the given id through the store. It stops at the
        /// first id not stored, or when the walk comes back to the starting id. Each transaction it
        /// meets must have a committed state.
        /// </summary>
        public static void RebuildRecycleQueueFromHead(long worldStateId)
        {
            long index = worldStateId;
            long orig = index;
            List<WorldStateTransaction> transactions = new List<WorldStateTransaction>();
            while (true)
            {
                WorldStateTransaction wst;
                if (LivingStates.TryGetValue(index, out wst))
                {
                    transactions.Add(wst);
                    index = wst.ComittedState.PrevWorldStateId;
                    if (index == orig) break; // tail eats head
                }
                else break;
            }
            transactions.Reverse();
        }
    }
}
