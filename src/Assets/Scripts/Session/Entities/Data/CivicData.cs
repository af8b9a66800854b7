/*
 * Tracks a civic building's meeting through its status. SetMeetingTime schedules it (Scheduled),
 * MarkMeetingAsStarted starts it, MarkMeetingAsFinished ends it and clears its fields, and
 * ResetMeetingState returns the status to None.
 */
using Game.Util;
using MideTra.Util;
using Game.Session.Entities.Data;
using Game.Session.Entities.Components;
using Game.Session.Entities.Config;

namespace Game.Session.Entities.Data
{
    public class CivicData
    {
        public MeetingInfo meeting;

        public bool IsMeetingScheduledOrStarted() => meeting.status == MeetingStatus.Scheduled || meeting.status == MeetingStatus.Started;

        public void SetMeetingTime(int day, float starthour, float durationhours, int visitors)
        {
            meeting.status = MeetingStatus.Scheduled;
            meeting.day = day;
            // The time is stored as a 24-hour interval. Example: a start of 22 with 4 hours of
            // duration gives 22 to 2.
            meeting.time = DailyInterval.FromStartAndDuration(starthour, durationhours);
            meeting.lefttospawn = visitors;
        }

        public void MarkMeetingAsStarted() => meeting.status = MeetingStatus.Started;

        /// <summary>
        /// Clears the day, time and spawn count, but keeps the status Finished until
        /// ResetMeetingState runs.
        /// </summary>
        public void MarkMeetingAsFinished()
        {
            meeting.status = MeetingStatus.Finished;
            meeting.day = 0;
            meeting.time = new DailyInterval { from = 0, to = 0 };
            meeting.lefttospawn = 0;
        }

        public void ResetMeetingState() => meeting.status = MeetingStatus.None;
    }
}
