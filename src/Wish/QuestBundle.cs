/*
 * Groups a quest with its panel, its tracking description and a completion flag.
 */
namespace Wish
{
    public class QuestBundle
    {
        public Quest quest;
        public QuestPanel questPanel;
        public QuestTrackingDescription questTrackingDescription;
        public bool complete;
    }
}
