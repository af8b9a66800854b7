/*
 * Checks two rule types on their own: a daily interval that wraps past midnight, and a controller
 * that clamps its goal to a range and limits the size of each step.
 */
using Game.Session.Entities.Config;
using Game.Session.Entities.Data;
using Xunit;

namespace Game.Tests
{
    public class RulesTests
    {
        [Fact]
        public void DailyIntervalCrossingMidnightHoldsLateAndEarlyHours()
        {
            // Starting at 22 for 4 hours ends at 2, so 23 and 1 lie inside, 2 itself does not, and
            // the halfway point 24 wraps to 0.
            var night = DailyInterval.FromStartAndDuration(22f, 4f);
            Assert.True(night.crossesMidnight);
            Assert.Equal(4f, night.Duration());
            Assert.True(night.InsideInterval(23f));
            Assert.True(night.InsideInterval(1f));
            Assert.False(night.InsideInterval(2f));
            Assert.False(night.InsideInterval(12f));
            Assert.Equal(0f, night.InterpolateTime(0.5f));
        }

        [Fact]
        public void HappinessMovesTowardItsGoalNoFasterThanItsLimit()
        {
            // With the goal clamped to 1, the expected values fit a step of half the gap capped at
            // 0.3: 0 to 0.3, 0.3 to 0.6, then 0.6 to 0.8, since half of 0.4 is under the cap.
            var happiness = new PController(-1, 1, 0.5f, 0.3f);
            happiness.SetGoal(5f);
            Assert.Equal(1f, happiness.goal);
            happiness.Update();
            Assert.Equal(0.3f, happiness.current, 4);
            happiness.Update();
            happiness.Update();
            Assert.Equal(0.8f, happiness.current, 4);
        }
    }
}
