/*
 * Windows 路径替身（不是Windows）：Mono 6.8 的 MONO_IOMAP=all 只在打开文件时把 \ 换成 /，
 * Directory.Exists、Directory.CreateDirectory、File.Exists 所用的 stat、lstat、mkdir 不换。
 * 用 LD_PRELOAD 载入本库后，这三个调用的路径中的 \ 也当作目录分隔符；
 * mkdir 像 Windows 的 Directory.CreateDirectory 一样建出缺少的上级目录。
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <string.h>
#include <sys/stat.h>

/* 路径中有 \ 时返回换成 / 的副本，否则原样返回 */
static const char *slashes(const char *path, char *buf)
{
	if (path == NULL || strchr(path, '\\') == NULL || strlen(path) >= PATH_MAX) return path;
	strcpy(buf, path);
	for (char *p = buf; *p; p++)
		if (*p == '\\') *p = '/';
	return buf;
}

int stat(const char *path, struct stat *st)
{
	static int (*real)(const char *, struct stat *);
	char buf[PATH_MAX];
	if (!real) real = dlsym(RTLD_NEXT, "stat");
	return real(slashes(path, buf), st);
}

int lstat(const char *path, struct stat *st)
{
	static int (*real)(const char *, struct stat *);
	char buf[PATH_MAX];
	if (!real) real = dlsym(RTLD_NEXT, "lstat");
	return real(slashes(path, buf), st);
}

int mkdir(const char *path, mode_t mode)
{
	static int (*real)(const char *, mode_t);
	char buf[PATH_MAX];
	const char *mapped = slashes(path, buf);
	if (!real) real = dlsym(RTLD_NEXT, "mkdir");
	if (mapped == path) return real(path, mode);
	for (char *p = buf + 1; *p; p++)
	{
		if (*p != '/') continue;
		*p = '\0';
		if (real(buf, mode) != 0 && errno != EEXIST) { *p = '/'; return -1; }
		*p = '/';
	}
	return real(buf, mode);
}
