/*
 * Stand-in for the two Windows kernel32 profile functions that IniInterface declares, which do
 * not exist under Mono. Built by the project file as libkernel32.so beside the exe, so that
 * DllImport("kernel32") finds it. Paths arrive with backslashes and are read with slashes.
 * Section and key names match without regard to case; lines are written back with CRLF.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

#define MAX_LINES 4096

typedef struct { char *text; char *lines[MAX_LINES]; int count; } profile;

static char *unix_path(const char *path)
{
    char *p = strdup(path), *c;
    for (c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = '\0';
    return s;
}

/* Reads the file into lines without their line ends (blank lines drop out); a missing file gives
   no lines. */
static void load(profile *pf, const char *file)
{
    char *path = unix_path(file), *line;
    FILE *f = fopen(path, "rb");
    long n = 0;
    pf->count = 0;
    pf->text = NULL;
    free(path);
    if (f == NULL)
        return;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    pf->text = calloc(n + 1, 1);
    n = (long)fread(pf->text, 1, n, f);
    fclose(f);
    for (line = strtok(pf->text, "\r\n"); line != NULL && pf->count < MAX_LINES; line = strtok(NULL, "\r\n"))
        pf->lines[pf->count++] = line;
}

/* The section name of a "[name]" line, trimmed in place, or NULL for any other line. */
static char *section_of(char *line)
{
    char *s = trim(line), *e;
    if (*s != '[' || (e = strchr(s, ']')) == NULL)
        return NULL;
    *e = '\0';
    return trim(s + 1);
}

/* Index of the header line of a section, or -1. */
static int find_section(profile *pf, const char *app)
{
    int i;
    for (i = 0; i < pf->count; i++) {
        char copy[1024], *name;
        snprintf(copy, sizeof copy, "%s", pf->lines[i]);
        name = section_of(copy);
        if (name != NULL && strcasecmp(name, app) == 0)
            return i;
    }
    return -1;
}

/* Index of the first line after the section that starts at header. */
static int section_end(profile *pf, int header)
{
    int i;
    for (i = header + 1; i < pf->count; i++) {
        char copy[1024];
        snprintf(copy, sizeof copy, "%s", pf->lines[i]);
        if (section_of(copy) != NULL)
            break;
    }
    return i;
}

/* Index of the key's line inside a section, or -1; *value gets a copy of its trimmed value. */
static int find_key(profile *pf, int header, const char *key, char *value, size_t size)
{
    int i, end = section_end(pf, header);
    for (i = header + 1; i < end; i++) {
        char copy[1024], *eq;
        snprintf(copy, sizeof copy, "%s", pf->lines[i]);
        if ((eq = strchr(copy, '=')) == NULL)
            continue;
        *eq = '\0';
        if (strcasecmp(trim(copy), key) == 0) {
            if (value != NULL)
                snprintf(value, size, "%s", trim(eq + 1));
            return i;
        }
    }
    return -1;
}

int GetPrivateProfileString(const char *app, const char *key, const char *def, char *ret, int size, const char *file)
{
    profile pf;
    char value[1024];
    int header, n;
    if (ret == NULL || size <= 0)
        return 0;
    snprintf(value, sizeof value, "%s", def != NULL ? def : "");
    load(&pf, file);
    if (app != NULL && key != NULL && (header = find_section(&pf, app)) >= 0)
        find_key(&pf, header, key, value, sizeof value);
    free(pf.text);
    n = (int)strlen(value);
    if (n > size - 1)
        n = size - 1;
    memcpy(ret, value, n);
    ret[n] = '\0';
    return n;
}

/* Writes key=value into the section, adding either as needed; a null value deletes the key and a
   null key deletes the whole section. */
int WritePrivateProfileString(const char *app, const char *key, const char *val, const char *file)
{
    profile pf;
    char *path, *added[2] = { NULL, NULL };
    int header, line = -1, skip_from = -1, skip_to = -1, insert_at, i;
    FILE *f;
    char entry[2048], heading[1024];
    if (app == NULL)
        return 0;
    load(&pf, file);
    header = find_section(&pf, app);
    insert_at = pf.count;
    if (key != NULL)
        snprintf(entry, sizeof entry, "%s=%s", key, val != NULL ? val : "");
    if (header < 0) {
        if (key != NULL && val != NULL) {
            snprintf(heading, sizeof heading, "[%s]", app);
            added[0] = heading;
            added[1] = entry;
        }
    } else if (key == NULL) {
        skip_from = header;
        skip_to = section_end(&pf, header);
    } else if ((line = find_key(&pf, header, key, NULL, 0)) >= 0) {
        skip_from = line;
        skip_to = line + 1;
        if (val != NULL) {
            insert_at = line;
            added[0] = entry;
        }
    } else if (val != NULL) {
        insert_at = section_end(&pf, header);
        added[0] = entry;
    }
    path = unix_path(file);
    f = fopen(path, "wb");
    free(path);
    if (f == NULL) {
        free(pf.text);
        return 0;
    }
    for (i = 0; i <= pf.count; i++) {
        if (i == insert_at) {
            if (added[0] != NULL)
                fprintf(f, "%s\r\n", added[0]);
            if (added[1] != NULL)
                fprintf(f, "%s\r\n", added[1]);
        }
        if (i < pf.count && (i < skip_from || i >= skip_to))
            fprintf(f, "%s\r\n", pf.lines[i]);
    }
    fclose(f);
    free(pf.text);
    return 1;
}
