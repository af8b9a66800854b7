/*
 * Advances sim time each frame by Time.deltaTime times speed, but only while no requester holds a
 * pause. The day and the hour of day are derived from the elapsed sim seconds. Pauses are a set of
 * requesters, so the clock resumes only once each of them has unpaused, and pausing twice with the
 * same object counts once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Session.Sim {

// Sim time: one sim second is one calendar minute.
public class GameClock : BaseManager {
   public const float SIM_SECONDS_PER_CALENDAR_MINUTE = 1f;
   public const float SIM_SECONDS_PER_CALENDAR_DAY = 24 * 60 * SIM_SECONDS_PER_CALENDAR_MINUTE;

   private readonly HashSet<object> _pausers = new HashSet<object>();

   public float speed = 1f;
   public float deltaTimeSim { get; private set; }
   public float elapsedSimSeconds { get; set; }
   public bool paused => _pausers.Count > 0;

   public int day => (int)(elapsedSimSeconds / SIM_SECONDS_PER_CALENDAR_DAY);
   /// <summary>
   /// For example, 2000 elapsed seconds gives 2000 % 1440 = 560, then 560 / 60 ≈ 9.33, i.e. day 1
   /// at about 9:20.
   /// </summary>
   public float hourOfDay => elapsedSimSeconds % SIM_SECONDS_PER_CALENDAR_DAY / (60 * SIM_SECONDS_PER_CALENDAR_MINUTE);

   public override List<Type> GetManagerDependencies() {
      return new List<Type>();
   }

   public override void Update() {
      base.Update();
      deltaTimeSim = paused ? 0f : Time.deltaTime * speed;
      elapsedSimSeconds += deltaTimeSim;
   }

   public void Pause(object requester) {
      _pausers.Add(requester);
   }

   public void Unpause(object requester) {
      _pausers.Remove(requester);
   }
}

}
