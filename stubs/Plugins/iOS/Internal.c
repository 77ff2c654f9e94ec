// Stand-in for the game's iOS native plug-in, the "__Internal" library the scripts call through
// DllImport (GameCenterController._showLeaderboard): it shows no view and logs the call.
// The host's build compiles it into lib__Internal.so beside Host.dll.
#include <string.h>
#include <unistd.h>

void _showLeaderboard(void)
{
	const char *line = "[LOG] [GameCenter] leaderboard shown\n";
	write(1, line, strlen(line));
}
