// Namespaces that using directives of the data contracts name; nothing the build has lives in them.
namespace DataModel.Reward
{
}

namespace DataModel.AchievementClasses
{
}
