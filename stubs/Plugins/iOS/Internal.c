/* Stand-in for the game's iOS native plug-in ("__Internal", built as lib__Internal.so): the
   Game Center leaderboard view it opens is not rebuilt; it logs that the leaderboard was shown. */
#include <stdio.h>

void _showLeaderboard(void)
{
	printf("[iOS] Game Center leaderboard shown\n");
	fflush(stdout);
}
