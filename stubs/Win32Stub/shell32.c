/* Native stand-in for the shell32 functions the parts import. SHFileOperation does the delete operation the code
 * asks for (FO_DELETE of a path) on the Linux file system; there is no recycle bin, so
 * FOF_ALLOWUNDO deletes too. Strings arrive as UTF-8 (CharSet.Auto under Mono). */
#define _XOPEN_SOURCE 500
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <unistd.h>
#include <ftw.h>

typedef struct {
	void *hwnd;
	int func;
	const char *from;
	const char *to;
	short flags;
	int aborted;
	void *mappings;
	const char *title;
} SHFILEOPSTRUCT;

#define FO_DELETE 3

static int remove_entry(const char *path, const struct stat *st, int flag, struct FTW *ftw)
{
	return remove(path);
}

int SHFileOperation(SHFILEOPSTRUCT *op)
{
	if (!op || op->func != FO_DELETE || !op->from) return 1;
	/* The code passes one path; the list's second terminator is not read. */
	char *path = strdup(op->from);
	for (char *c = path; *c; c++)
		if (*c == '\\') *c = '/';
	int rc = access(path, F_OK) != 0 || nftw(path, remove_entry, 16, FTW_DEPTH | FTW_PHYS) != 0 ? 2 : 0;
	free(path);
	return rc;
}

