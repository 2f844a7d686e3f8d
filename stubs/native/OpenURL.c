// Stand-in for the iOS player's native OpenURL symbol (DllImport "__Internal"; not rebuilt):
// prints the URL it would open and returns a malloc'd copy, which the .NET marshaller frees.
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

const char* OpenURL(const char* url)
{
	if (url == NULL)
		url = "";
	printf("OpenURL: %s\n", url);
	fflush(stdout);
	char* copy = malloc(strlen(url) + 1);
	if (copy != NULL)
		strcpy(copy, url);
	return copy;
}
