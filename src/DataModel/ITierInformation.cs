/*
 * Read-only snapshot of a player's tier. It holds current points and class, the grades above and
 * below, progress of the consecutive count toward the required count, promotion and demotion
 * points, and flags for the top class, the bottom class and waiting for promotion.
 */
using Sisters;


namespace DataModel
{
    public interface ITierInformation
    {
        int CurrentPoint { get; }

        string CurrentClassName { get; }

        TierType CurrentClassGrade { get; }

        TierType UpperClassGrade { get; } 

        TierType LowerClassGrade { get; }

        int CurrentConsecutiveCount { get; }

        int RequiredConsecutiveCount { get; }

        int PromotionPoint { get; }

        int DemotionPoint { get; }

		bool IsTopClass { get; }

		bool IsBottomClass { get; }

        bool IsWaitForPromotion { get; }
    }
}
