/*
 * Holds version and activity state as strings tagged RegistrySubKey, with timestamps written and
 * read in one fixed format. Each Set method ignores an unchanged value. Otherwise it saves the old
 * value for its matching Restore method, stores the new one and raises a notification from the
 * events file; the scheduled setters also stamp their last-updated time. UpdateLastServerActivity
 * re-raises the scheduled notifications when a stamp is 20 or more days old. The derived getters
 * turn stamps into UTC dates, staleness alerts and the audio playlist number.
 */
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Domain.AggregateModels.Status.Events;
using System.Globalization;

namespace Daldavex.Player.Domain.AggregateModels.Status
{
    public class Status : Entity
    {
        /// <summary>
        /// Used both to write stamps from DateTime.UtcNow and to parse them with TryParseExact;
        /// four fractional digits keep tenths of a millisecond. Changing it makes every already
        /// stored stamp fail to parse, so its date getter returns null.
        /// </summary>
        private const string DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz";

        #region RegistrySubKeys
        /// <summary>
        /// The setters compare these with exact string equality; each starts as an empty string.
        /// </summary>
        [RegistrySubKey] public string ActiveAudioVersion { get; private set; } = "";
        [RegistrySubKey] public string ActiveContentVersion { get; private set; } = "";
        [RegistrySubKey] public string ScheduledAudioVersion { get; private set; } = "";
        [RegistrySubKey] public string ScheduledContentVersion { get; private set; } = "";
        [RegistrySubKey] public string ScheduledTasksVersion { get; private set; } = "";
        [RegistrySubKey] public string SoftwareVersion { get; private set; } = "";
        [RegistrySubKey] public string TaskVersion { get; private set; } = "";

        /// <summary>
        /// Stamps in DateTimeFormat; an empty or malformed value reads back as null through its
        /// date getter.
        /// </summary>
        [RegistrySubKey] public string LastActivity { get; private set; } = "";
        [RegistrySubKey] public string LastInternetActivity { get; private set; } = "";
        [RegistrySubKey] public string LastServerActivity { get; private set; } = "";
        [RegistrySubKey] public string LastScheduledContentUpdated { get; private set; } = "";
        [RegistrySubKey] public string LastScheduledAudioUpdated { get; private set; } = "";
        [RegistrySubKey] public string LastScheduledTaskUpdated { get; private set; } = "";
        [RegistrySubKey] public string LastProofOfDisplayCapture { get; private set; } = "";
        [RegistrySubKey] public string LastProofOfDisplayPlaylistId { get; private set; } = "";
        [RegistrySubKey] public string LastProofOfDisplayPlaylistVersion { get; private set; } = "";
        #endregion

        #region Properties
        /// <summary>
        /// Parses with the invariant culture and the exact format, so an empty string or any other
        /// layout gives null. ToUniversalTime brings the parsed value into UTC for comparison with
        /// DateTime.UtcNow.
        /// </summary>
        public DateTime? LastInternetActivityDate
        {
            get
            {
                if (DateTime.TryParseExact(LastInternetActivity, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                    return result.ToUniversalTime();

                return null;
            }
        }
        public DateTime? LastServerActivityDate
        {
            get
            {
                if (DateTime.TryParseExact(LastServerActivity, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                    return result.ToUniversalTime();

                return null;
            }
        }
        /// <summary>
        /// Read by UpdateLastServerActivity; while this is null, the 20-day content check never
        /// fires.
        /// </summary>
        public DateTime? LastScheduledContentUpdatedDate
        {
            get
            {
                if (DateTime.TryParseExact(LastScheduledContentUpdated, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                    return result.ToUniversalTime();

                return null;
            }
        }
        public DateTime? LastScheduledAudioUpdatedDate
        {
            get
            {
                if (DateTime.TryParseExact(LastScheduledAudioUpdated, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                    return result.ToUniversalTime();

                return null;
            }
        }
        /// <summary>
        /// Like the content and audio dates, a null here (never stamped) keeps the 20-day task
        /// check from firing.
        /// </summary>
        public DateTime? LastScheduledTaskUpdatedDate
        {
            get
            {
                if (DateTime.TryParseExact(LastScheduledTaskUpdated, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                    return result.ToUniversalTime();

                return null;
            }
        }
        public DateTime? LastProofOfDisplayCaptureDate
        {
            get
            {
                if (DateTime.TryParseExact(LastProofOfDisplayCapture, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                    return result.ToUniversalTime();

                return null;
            }
        }

        /// <summary>
        /// Takes the text before the first dot: "12.3" gives 12, while "" or "abc.1" fail to parse
        /// and give 0. Split always yields at least one element, so FirstOrDefault never returns
        /// null here.
        /// </summary>
        public int ActiveAudioPlayListId
        {
            get
            {
                if (!int.TryParse(ActiveAudioVersion.Split(".").FirstOrDefault(), out int playListId)) return 0;

                return playListId;
            }
        }
        #endregion

        /// <summary>
        /// Each holds the property value from just before the last effective Set call, giving one
        /// step of undo for the matching Restore method. They start empty, so restoring before any
        /// change sets the property to "".
        /// </summary>
        private string _previousAudioVersion = string.Empty;
        private string _previousContentVersion = string.Empty;
        private string _previousScheduledAudioVersion = string.Empty;
        private string _previousScheduledContentVersion = string.Empty;
        private string _previousScheduledTasksVersion = string.Empty;
        private string _previousSoftwareVersion = string.Empty;
        private string _previousTaskVersion = string.Empty;

        /// <summary>
        /// Alerts when the last internet stamp is 180 seconds old or older: a stamp 200 s ago gives
        /// true, and one 179 s ago gives false. A missing or unparseable stamp also counts as an
        /// alert.
        /// </summary>
        public bool InternetActivityAlert
        {
            get
            {
                if (LastInternetActivityDate.HasValue)
                    return (DateTime.UtcNow - LastInternetActivityDate.Value).TotalSeconds >= 180;

                return true;
            }
        }
        /// <summary>
        /// Uses the same 180-second rule as InternetActivityAlert, applied to LastServerActivity.
        /// </summary>
        public bool ServerActivityAlert
        {
            get
            {
                if (LastServerActivityDate.HasValue)
                    return (DateTime.UtcNow - LastServerActivityDate.Value).TotalSeconds >= 180;

                return true;
            }
        }

        public bool IsContentSet => ActiveContentVersion == "0.0";
        public bool IsAudioSet => ActiveAudioVersion == "0.0";

        /// <summary>
        /// Saving the old value before overwriting it is what RestoreActiveAudioVersion returns to;
        /// unlike the scheduled setters, the active setters write no timestamp.
        /// </summary>
        public void SetActiveAudioVersion(string activeAudioVersion)
        {
            //if no change then don't do anything
            if (ActiveAudioVersion == activeAudioVersion)
                return;

            _previousAudioVersion = ActiveAudioVersion;
            ActiveAudioVersion = activeAudioVersion;
            AddDomainEvent(new ActiveAudioVersionChangedEvent(this));
        }
        public void SetActiveContentVersion(string activeContentVersion)
        {
            //if no change then don't do anything
            if (ActiveContentVersion == activeContentVersion)
                return;

            _previousContentVersion = ActiveContentVersion;
            ActiveContentVersion = activeContentVersion;
            AddDomainEvent(new ActiveContentVersionChangedEvent(this));
        }

        /// <summary>
        /// The stamp is written after the event is added and resets the 20-day clock checked in
        /// UpdateLastServerActivity.
        /// </summary>
        public void SetScheduledAudioVersion(string scheduledAudioVersion)
        {
            //if no change then don't do anything
            if (ScheduledAudioVersion == scheduledAudioVersion)
                return;

            _previousScheduledAudioVersion = ScheduledAudioVersion;
            ScheduledAudioVersion = scheduledAudioVersion;
            AddDomainEvent(new ScheduledAudioVersionChangedEvent(this));
            LastScheduledAudioUpdated = DateTime.UtcNow.ToString(DateTimeFormat);
        }
        public void SetScheduledContentVersion(string scheduledContentVersion)
        {
            //if no change then don't do anything
            if (ScheduledContentVersion == scheduledContentVersion)
                return;

            _previousScheduledContentVersion = ScheduledContentVersion;
            ScheduledContentVersion = scheduledContentVersion;
            // Added through AddDomainEventByType, the same call UpdateLastServerActivity uses when
            // it re-raises this event.
            AddDomainEventByType<ScheduledContentVersionChangedEvent>(new ScheduledContentVersionChangedEvent(this));
            LastScheduledContentUpdated = DateTime.UtcNow.ToString(DateTimeFormat);
        }
        public void SetScheduledTasksVersion(string scheduledTaskVersion)
        {
            //if no change then don't do anything
            if (ScheduledTasksVersion == scheduledTaskVersion)
                return;

            _previousScheduledTasksVersion = ScheduledTasksVersion;
            ScheduledTasksVersion = scheduledTaskVersion;
            AddDomainEvent(new ScheduledTasksVersionChangedEvent(this));
            LastScheduledTaskUpdated = DateTime.UtcNow.ToString(DateTimeFormat);
        }
        /// <summary>
        /// Raises TaskVersionChangedEvent with the flag false, so handlers can tell a
        /// software-version change from SetTaskVersion, which passes true.
        /// </summary>
        public void SetSoftwareVersion(string softwareVersion)
        {
            //if no change then don't do anything
            if (SoftwareVersion == softwareVersion)
                return;

            _previousSoftwareVersion = SoftwareVersion;
            SoftwareVersion = softwareVersion;
            AddDomainEventByType<TaskVersionChangedEvent>(new TaskVersionChangedEvent(this, false));
        }
        public void SetTaskVersion(string taskVersion)
        {
            //if no change then don't do anything
            if (TaskVersion == taskVersion)
                return;

            _previousTaskVersion = TaskVersion;
            TaskVersion = taskVersion;
            AddDomainEvent(new TaskVersionChangedEvent(this, true));
        }

        /// <summary>
        /// Only LastActivity is stamped; this class gives it no date getter or alert.
        /// </summary>
        public void UpdateLastActivity()
        {
            LastActivity = DateTime.UtcNow.ToString(DateTimeFormat);
        }
        /// <summary>
        /// Stamps the capture time and stores the playlist id and version exactly as given.
        /// </summary>
        public void UpdateLastProofOfDisplayCapture(string playlistId, string playlistVersion)
        {
            LastProofOfDisplayCapture = DateTime.UtcNow.ToString(DateTimeFormat);
            LastProofOfDisplayPlaylistId = playlistId;
            LastProofOfDisplayPlaylistVersion = playlistVersion;
        }
        public void UpdateLastInternetActivity()
        {
            LastInternetActivity = DateTime.UtcNow.ToString(DateTimeFormat);
        }
        /// <summary>
        /// Stamps server activity, then re-raises the event for each scheduled stamp that is 20 or
        /// more days old, leaving the version unchanged, and restamps it. For example, content
        /// updated 21 days ago fires now and not again for another 20 days. A stamp that was never
        /// written makes the lifted subtraction null, and null &gt;= 20 is false, so nothing fires
        /// for it.
        /// </summary>
        public void UpdateLastServerActivity()
        {
            // update last server activity
            LastServerActivity = DateTime.UtcNow.ToString(DateTimeFormat);

            // update content version after 20 days
            if ((DateTime.UtcNow - LastScheduledContentUpdatedDate)?.TotalDays >= 20)
            {
                AddDomainEventByType<ScheduledContentVersionChangedEvent>(new ScheduledContentVersionChangedEvent(this));
                LastScheduledContentUpdated = DateTime.UtcNow.ToString(DateTimeFormat);
            }

            // update audio version after 20 days
            if ((DateTime.UtcNow - LastScheduledAudioUpdatedDate)?.TotalDays >= 20)
            {
                AddDomainEventByType<ScheduledAudioVersionChangedEvent>(new ScheduledAudioVersionChangedEvent(this));
                LastScheduledAudioUpdated = DateTime.UtcNow.ToString(DateTimeFormat);
            }

            // update tasks version after 20 days
            if ((DateTime.UtcNow - LastScheduledTaskUpdatedDate)?.TotalDays >= 20)
            {
                // Unlike SetScheduledTasksVersion, this path leaves ScheduledTasksVersion and
                // _previousScheduledTasksVersion untouched.
                AddDomainEventByType<ScheduledTasksVersionChangedEvent>(new ScheduledTasksVersionChangedEvent(this));
                LastScheduledTaskUpdated = DateTime.UtcNow.ToString(DateTimeFormat);
            }
        }

        /// <summary>
        /// Clears the seven version strings without raising events. Timestamps, proof-of-display
        /// data and the _previous fields are kept, so a later Restore call brings back the value
        /// from before the last Set, not the cleared one.
        /// </summary>
        public void Restore()
        {
            ActiveAudioVersion = "";
            ActiveContentVersion = "";
            ScheduledAudioVersion = "";
            ScheduledContentVersion = "";
            ScheduledTasksVersion = "";
            SoftwareVersion = "";
            TaskVersion = "";
        }

        /// <summary>
        /// Raises no event and leaves _previousAudioVersion as it is, so a second call gives the
        /// same result; only one step of undo exists.
        /// </summary>
        public void RestoreActiveAudioVersion()
        {
            ActiveAudioVersion = _previousAudioVersion;
        }
        public void RestoreActiveContentVersion()
        {
            ActiveContentVersion = _previousContentVersion;
        }
        /// <summary>
        /// The LastScheduledAudioUpdated stamp written by the undone set is kept, so the 20-day
        /// clock still runs from that set.
        /// </summary>
        public void RestoreScheduledAudioVersion()
        {
            ScheduledAudioVersion = _previousScheduledAudioVersion;
        }
        public void RestoreScheduledContentVersion()
        {
            ScheduledContentVersion = _previousScheduledContentVersion;
        }
        public void RestoreScheduledTasksVersion()
        {
            ScheduledTasksVersion = _previousScheduledTasksVersion;
        }
        public void RestoreTaskVersion()
        {
            TaskVersion = _previousTaskVersion;
        }
        /// <summary>
        /// If SetSoftwareVersion was never called with a new value, this sets SoftwareVersion to
        /// "".
        /// </summary>
        public void RestoreSoftwareVersion()
        {
            SoftwareVersion = _previousSoftwareVersion;
        }
    }
}
