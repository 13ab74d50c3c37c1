/* Native stand-in for the kernel32 functions the parts import (Win32 is not on Linux; Mono maps kernel32 to this
 * library through each assembly's dllmap config). INI profile read and write, thread id, volume serial and drive
 * type do the real work on the Linux file system. Strings: CharSet.Unicode imports get UTF-16, the others UTF-8. */
#define _GNU_SOURCE
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <sys/syscall.h>
#include <unistd.h>

typedef uint16_t wchar16;

/* UTF-16 to a newly allocated UTF-8 string; NULL stays NULL. */
static char *from_utf16(const wchar16 *s)
{
	if (!s) return NULL;
	size_t n = 0;
	while (s[n]) n++;
	char *out = malloc(n * 3 + 1), *p = out;
	for (size_t i = 0; i < n; i++) {
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c < 0x80) *p++ = c;
		else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
		else { *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
	}
	*p = 0;
	return out;
}

/* UTF-8 into a UTF-16 buffer of size characters, null-terminated; returns the characters copied. */
static int to_utf16(const char *s, wchar16 *buf, int size)
{
	int n = 0;
	const unsigned char *p = (const unsigned char *)s;
	if (size <= 0) return 0;
	while (*p && n < size - 1) {
		uint32_t c = *p++;
		if (c >= 0xF0) { c = ((c & 7) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
		else if (c >= 0xE0) { c = ((c & 15) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
		else if (c >= 0xC0) { c = ((c & 31) << 6) | (p[0] & 0x3F); p += 1; }
		if (c >= 0x10000) {
			if (n + 2 > size - 1) break;
			c -= 0x10000;
			buf[n++] = 0xD800 + (c >> 10);
			buf[n++] = 0xDC00 + (c & 0x3FF);
		} else buf[n++] = c;
	}
	buf[n] = 0;
	return n;
}

/* Windows paths as the code builds them: backslashes become slashes. */
static char *unix_path(char *path)
{
	for (char *p = path; *p; p++)
		if (*p == '\\') *p = '/';
	return path;
}

static char *trim(char *s)
{
	while (isspace((unsigned char)*s)) s++;
	char *e = s + strlen(s);
	while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
	return s;
}

static char *read_file(const char *path)
{
	FILE *f = fopen(path, "rb");
	if (!f) return NULL;
	fseek(f, 0, SEEK_END);
	long n = ftell(f);
	fseek(f, 0, SEEK_SET);
	char *data = malloc(n + 1);
	n = (long)fread(data, 1, n, f);
	data[n] = 0;
	fclose(f);
	if (n >= 3 && memcmp(data, "\xEF\xBB\xBF", 3) == 0) memmove(data, data + 3, n - 2);
	return data;
}

/* Is this line "[section]" for the given name? */
static int is_section(const char *line, const char *section)
{
	char buf[1024];
	snprintf(buf, sizeof buf, "%s", line);
	char *t = trim(buf);
	size_t n = strlen(t);
	if (n < 2 || t[0] != '[' || t[n - 1] != ']') return 0;
	t[n - 1] = 0;
	return section == NULL || strcasecmp(trim(t + 1), section) == 0;
}

/* Does this line set the given key? Gives the value's start. */
static const char *key_value(const char *line, const char *key)
{
	const char *eq = strchr(line, '=');
	if (!eq) return NULL;
	char buf[1024];
	snprintf(buf, sizeof buf, "%.*s", (int)(eq - line), line);
	return strcasecmp(trim(buf), key) == 0 ? eq + 1 : NULL;
}

/* Reads [section] key from the file; a missing file, section or key gives the default. */
int GetPrivateProfileString(const wchar16 *section, const wchar16 *key, const wchar16 *def, wchar16 *ret, int size, const wchar16 *file)
{
	char *s = from_utf16(section), *k = from_utf16(key), *d = from_utf16(def), *f = from_utf16(file);
	char *data = (s && k && f) ? read_file(unix_path(f)) : NULL;
	char *found = NULL;
	if (data) {
		int in = 0;
		char *save; /* strtok_r: the profile is read from several threads */
		for (char *line = strtok_r(data, "\r\n", &save); line && !found; line = strtok_r(NULL, "\r\n", &save)) {
			if (trim(line)[0] == '[') in = is_section(line, s);
			else if (in) {
				const char *v = key_value(line, k);
				if (v) found = strdup(trim((char *)v));
			}
		}
	}
	int n = to_utf16(found ? found : (d ? trim(d) : ""), ret, size);
	free(s); free(k); free(d); free(f); free(data); free(found);
	return n;
}

/* Sets [section] key=value, creating the file and the section as needed; a null value deletes the key and a null
 * key deletes the section. Returns nonzero on success. */
int WritePrivateProfileString(const wchar16 *section, const wchar16 *key, const wchar16 *value, const wchar16 *file)
{
	char *s = from_utf16(section), *k = from_utf16(key), *v = from_utf16(value), *f = from_utf16(file);
	int ok = 0;
	if (s && f) {
		char *data = read_file(unix_path(f));
		const size_t none = (size_t)-1;
		size_t n = 0, head = none, end = none, at = none; /* section header, line after the section, key line */
		char **lines = calloc((data ? strlen(data) : 0) + 3, sizeof(char *));
		char *save;
		for (char *line = data ? strtok_r(data, "\r\n", &save) : NULL; line; line = strtok_r(NULL, "\r\n", &save)) {
			if (trim(line)[0] == '[') {
				if (head != none && end == none) end = n;
				if (head == none && is_section(line, s)) head = n;
			} else if (head != none && end == none && k && at == none && key_value(line, k))
				at = n;
			lines[n++] = line;
		}
		if (head != none && end == none) end = n;
		char entry[4096] = "";
		if (k && v) snprintf(entry, sizeof entry, "%s=%s", k, v);
		FILE *fp = fopen(f, "wb");
		if (fp) {
			for (size_t i = 0; i < n; i++) {
				if (!k && head != none && i >= head && i < end) continue; /* section deleted */
				if (i == at) { if (v) fprintf(fp, "%s\r\n", entry); continue; }
				if (i == end && at == none && v && k) fprintf(fp, "%s\r\n", entry);
				fprintf(fp, "%s\r\n", lines[i]);
			}
			if (k && v && at == none) {
				if (head == none) fprintf(fp, "[%s]\r\n%s\r\n", s, entry);
				else if (end == n) fprintf(fp, "%s\r\n", entry);
			}
			ok = fclose(fp) == 0;
		}
		free(lines);
		free(data);
	}
	free(s); free(k); free(v); free(f);
	return ok;
}

int GetCurrentThreadId(void)
{
	return (int)syscall(SYS_gettid);
}

/* The serial of the file system that holds the root path (on Linux: the root file system, whatever the drive
 * letter), the label and file system name empty. */
int GetVolumeInformation(const char *root, char *name, unsigned name_size, unsigned *serial, unsigned *max_component,
	unsigned *flags, char *fs_name, unsigned fs_name_size)
{
	struct statvfs st;
	if (statvfs("/", &st) != 0) return 0;
	if (serial) *serial = (unsigned)(st.f_fsid ^ (st.f_fsid >> 32));
	if (max_component) *max_component = (unsigned)st.f_namemax;
	if (flags) *flags = 0;
	if (name && name_size) name[0] = 0;
	if (fs_name && fs_name_size) fs_name[0] = 0;
	return 1;
}

/* DRIVE_FIXED (3) for a path that exists, DRIVE_NO_ROOT_DIR (1) otherwise. */
int GetDriveType(const char *root)
{
	struct stat st;
	char *p = root ? unix_path(strdup(root)) : strdup("/");
	int exists = stat(p, &st) == 0;
	free(p);
	return exists ? 3 : 1;
}
