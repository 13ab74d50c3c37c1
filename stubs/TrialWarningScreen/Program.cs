// Stand-in for TrialWarningScreen.exe, the outside program that GUIInterface's constructor starts for a trial or
// home edition (argument: the language code) and waits for. It shows no screen: it answers with exit code 3, the
// one result on which the program goes on starting (any other code ends it).
namespace TrialWarningScreen
{
    static class Program
    {
        static int Main(string[] args)
        {
            return 3;
        }
    }
}
