using System;
using System.Linq;
using System.Timers;
using MiteBex;

namespace JalsaBex.AppCode
{
    /// <summary>
    /// Implementer AlarmManager via Singleton Pattern
    /// </summary>
    public class AlarmManager
    {
        private static AlarmManager _instance = null;

        private static Timer alarmTimer = new Timer(10000);  // 10 Sekunder
        public delegate void AlarmEventHandler(object sender, AlarmEventArgs e);
        public event AlarmEventHandler Alarm;
        protected virtual void OnAlarmReceived(AlarmEventArgs e)
        {
            if (Alarm != null)
                Alarm(this, e);
        }

        private DateTime _lastFetchTask = DateTime.Now;


        AlarmManager()
        {

        }
        
        private void AlarmTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (DataManager.Employee != null)
                {
                    if (_lastFetchTask < DateTime.Now.AddSeconds(-30))
                    {
                        _lastFetchTask = DateTime.Now;

                        DataManager.Tasks = QuavizaApi.Instance.GetTasks(DataManager.Token, DataManager.Employee.Id);

                        if (DataManager.Tasks != null)
                        {
                            var lockedTasks = DataManager.Tasks.Where(m => m.Start < DateTime.Now && m.Id != DataManager.ExecuteTaskId && m.LockedTime).ToList();
                            if (lockedTasks.Count() > 0)
                            {
                                var alarmTask = lockedTasks.OrderBy(m => m.Start).FirstOrDefault();

                                OnAlarmReceived(new AlarmEventArgs(alarmTask));
                            }
                        }
                    }
                }
            }
            catch
            {
                // Ignore, når der ikke er forbindelsen til netværket eller serveren
                // kan der opstå fejl, dem smider vi blot væk, og prøver igen næste gang.
            }
        }

        /// <summary>
        /// Hent instancen på AlarmManager
        /// </summary>
        public static AlarmManager Instance
        {
            get 
            {
                if (_instance == null)
                    _instance = new AlarmManager();

                return _instance;
            }
        }

        /// <summary>
        /// Start AlarmManager, vente til et task har en start dato, som er i fortiden
        /// når dette indtræffer raises eventen Alarm
        /// </summary>
        public void Start()
        {
            alarmTimer.AutoReset = true;
            alarmTimer.Elapsed += AlarmTimer_Elapsed;
            alarmTimer.Start();
        }
    }
}
