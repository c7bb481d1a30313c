// Stand-in for the Unity engine: the languages a system can report.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Spanish = 34
    }
}
