/* Stand-in for Windows' kernel32.dll on Linux: only GetPrivateProfileString, as ReadString calls it.
   Built as libkernel32.dll.so by stubs/run. */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

int GetPrivateProfileString(const char *AppName, const char *KeyName, const char *DefaultVal,
                            char *ReturnVal, int ReturnLen, const char *FileName)
{
    char path[4096], line[1024], *p, *v;
    const char *val = DefaultVal;
    int inApp = 0, n;
    FILE *f;

    snprintf(path, sizeof path, "%s", FileName);
    for (p = path; *p; p++)
        if (*p == '\\') *p = '/';
    f = fopen(path, "r");
    while (f && fgets(line, sizeof line, f)) {
        p = trim(line);
        if (*p == '[') {
            if ((v = strchr(p, ']'))) *v = 0;
            inApp = !strcasecmp(trim(p + 1), AppName);
        } else if (inApp && (v = strchr(p, '='))) {
            *v = 0;
            if (!strcasecmp(trim(p), KeyName)) {
                val = trim(v + 1);
                break;
            }
        }
    }
    n = strlen(val);
    if (n > ReturnLen - 1) n = ReturnLen - 1;
    memcpy(ReturnVal, val, n);
    ReturnVal[n] = 0;
    if (f) fclose(f);
    return n;
}
