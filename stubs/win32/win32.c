/*
 * Stand-in for the Windows APIs (USER32.DLL and kernel32.dll) that WBGT Mailing System calls,
 * for running it under Mono on Linux. Only the called functions are here, each doing its real
 * work:
 *   USER32.DLL   PostMessage (into Mono's WinForms message queue), GetSystemMenu,
 *                InsertMenuItem, CheckMenuItem, GetMenuState (a system menu kept per window)
 *   kernel32.dll GetPrivateProfileString, WritePrivateProfileString (Windows ini files in the
 *                Japanese ANSI code page, CP932, as Mono hands ANSI strings over in UTF-8),
 *                LCMapString (LCMAP_HALFWIDTH)
 * The program reaches it through the dllmap lines of its App.config.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <iconv.h>

/* ---------------------------------------------------------------- PostMessage */

/* Mono's embedding API, exported by the mono binary that loads this library */
void *mono_image_loaded(const char *name);
void *mono_class_from_name(void *image, const char *name_space, const char *name);
void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);

/* Delivers the message to the window's WndProc on its UI thread through
   System.Windows.Forms.XplatUI.PostMessage(IntPtr, Msg, IntPtr, IntPtr). */
int PostMessage(int hwnd, int msg, int wparam, int lparam)
{
	static void *method = NULL;
	intptr_t h = hwnd, w = wparam, l = lparam;
	int32_t m = msg;
	void *args[4] = { &h, &m, &w, &l };
	void *exc = NULL;

	if (method == NULL) {
		void *image = mono_image_loaded("System.Windows.Forms");
		void *klass = image ? mono_class_from_name(image, "System.Windows.Forms", "XplatUI") : NULL;
		method = klass ? mono_class_get_method_from_name(klass, "PostMessage", 4) : NULL;
		if (method == NULL)
			return 0;
	}
	mono_runtime_invoke(method, NULL, args, &exc);
	return exc == NULL;
}

/* ---------------------------------------------------------------- system menu */

#define MIIM_STATE     0x0001
#define MIIM_ID        0x0002
#define MIIM_TYPE      0x0010
#define MIIM_STRING    0x0040
#define MIIM_FTYPE     0x0100
#define MFT_SEPARATOR  0x0800
#define MF_CHECKED     0x0008
#define MF_BYPOSITION  0x0400
#define MF_SEPARATOR   0x0800

/* MENUITEMINFO as RuleWindowMenu declares it */
typedef struct {
	uint32_t cbSize, fMask, fType, fState, wID;
	void *hSubMenu, *hbmpChecked, *hbmpUnchecked;
	uint32_t dwItemData;
	const char *dwTypeData;
	uint32_t cch;
	void *hbmpItem;
} MENUITEMINFO;

typedef struct {
	uint32_t id, state;
	int separator;
	char *text;
} MenuItem;

typedef struct Menu {
	intptr_t hwnd;
	int count;
	MenuItem *items;
	struct Menu *next;
} Menu;

static Menu *menus = NULL;

void *GetSystemMenu(intptr_t hwnd, uint32_t bRevert)
{
	Menu *menu;
	for (menu = menus; menu != NULL; menu = menu->next)
		if (menu->hwnd == hwnd)
			break;
	if (menu == NULL) {
		menu = calloc(1, sizeof(Menu));
		menu->hwnd = hwnd;
		menu->next = menus;
		menus = menu;
	}
	if (bRevert) {	/* back to the default menu */
		for (int i = 0; i < menu->count; i++)
			free(menu->items[i].text);
		menu->count = 0;
		return NULL;
	}
	return menu;
}

/* position of the item given by id or by position, -1 when there is none */
static int FindItem(Menu *menu, uint32_t item, int byPosition)
{
	if (menu == NULL)
		return -1;
	if (byPosition)
		return item < (uint32_t)menu->count ? (int)item : -1;
	for (int i = 0; i < menu->count; i++)
		if (!menu->items[i].separator && menu->items[i].id == item)
			return i;
	return -1;
}

int InsertMenuItem(Menu *menu, uint32_t item, int byPosition, const MENUITEMINFO *mii)
{
	MenuItem it = { 0, 0, 0, NULL };
	int pos;

	if (menu == NULL || mii == NULL)
		return 0;
	if (mii->fMask & MIIM_ID)
		it.id = mii->wID;
	if (mii->fMask & MIIM_STATE)
		it.state = mii->fState;
	if (mii->fMask & (MIIM_FTYPE | MIIM_TYPE))
		it.separator = (mii->fType & MFT_SEPARATOR) != 0;
	if ((mii->fMask & (MIIM_STRING | MIIM_TYPE)) && !it.separator && mii->dwTypeData != NULL)
		it.text = strdup(mii->dwTypeData);

	/* before the given item; at the end when there is no such item */
	pos = FindItem(menu, item, byPosition);
	if (pos < 0)
		pos = menu->count;
	menu->items = realloc(menu->items, (menu->count + 1) * sizeof(MenuItem));
	memmove(&menu->items[pos + 1], &menu->items[pos], (menu->count - pos) * sizeof(MenuItem));
	menu->items[pos] = it;
	menu->count++;
	return 1;
}

uint32_t CheckMenuItem(Menu *menu, uint32_t item, uint32_t check)
{
	int pos = FindItem(menu, item, (check & MF_BYPOSITION) != 0);
	uint32_t previous;
	if (pos < 0)
		return (uint32_t)-1;
	previous = menu->items[pos].state & MF_CHECKED;
	menu->items[pos].state = (menu->items[pos].state & ~MF_CHECKED) | (check & MF_CHECKED);
	return previous;
}

uint32_t GetMenuState(Menu *menu, uint32_t item, uint32_t flags)
{
	int pos = FindItem(menu, item, (flags & MF_BYPOSITION) != 0);
	if (pos < 0)
		return (uint32_t)-1;
	return menu->items[pos].state | (menu->items[pos].separator ? MF_SEPARATOR : 0);
}

/* ---------------------------------------------------------------- ini files */

typedef struct {
	char **lines;
	int count;
} IniFile;

/* text converted between code pages in a new string; a copy when it does not convert */
static char *Recode(const char *text, size_t len, const char *to, const char *from)
{
	iconv_t cd = iconv_open(to, from);
	size_t left = len, room = len * 3 + 1;
	char *out = malloc(room), *in = (char *)text, *p = out;

	if (cd == (iconv_t)-1 || iconv(cd, &in, &left, &p, &room) == (size_t)-1) {
		memcpy(out, text, len);
		p = out + len;
	}
	*p = '\0';
	if (cd != (iconv_t)-1)
		iconv_close(cd);
	return out;
}

/* Windows path (backslashes) to a Linux one */
static char *ToPath(const char *file)
{
	char *path = strdup(file);
	for (char *p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	return path;
}

static void ReadIni(const char *file, IniFile *ini)
{
	char *path = ToPath(file), *raw, *text, *line;
	FILE *fp = fopen(path, "rb");
	long len;

	ini->lines = NULL;
	ini->count = 0;
	free(path);
	if (fp == NULL)
		return;
	fseek(fp, 0, SEEK_END);
	len = ftell(fp);
	rewind(fp);
	raw = malloc(len + 1);
	len = (long)fread(raw, 1, len, fp);
	fclose(fp);
	text = Recode(raw, len, "UTF-8", "CP932");
	free(raw);
	for (line = text; *line != '\0'; ) {
		size_t n = strcspn(line, "\r\n");
		ini->lines = realloc(ini->lines, (ini->count + 1) * sizeof(char *));
		ini->lines[ini->count++] = strndup(line, n);
		line += n;
		if (*line == '\r')
			line++;
		if (*line == '\n')
			line++;
	}
	free(text);
}

static void FreeIni(IniFile *ini)
{
	for (int i = 0; i < ini->count; i++)
		free(ini->lines[i]);
	free(ini->lines);
}

/* the text between first and last with the blanks around it removed, in a new string */
static char *Trimmed(const char *first, const char *last)
{
	while (first < last && isspace((unsigned char)*first))
		first++;
	while (last > first && isspace((unsigned char)last[-1]))
		last--;
	return strndup(first, last - first);
}

/* is the line the header of the section? */
static int IsSection(const char *line, const char *section)
{
	const char *open = strchr(line, '['), *close = strchr(line, ']');
	char *name;
	int same;
	if (open == NULL || close == NULL || close < open || strspn(line, " \t") != (size_t)(open - line))
		return 0;
	name = Trimmed(open + 1, close);
	same = strcasecmp(name, section) == 0;
	free(name);
	return same;
}

/* line of the key within the section, -1 when missing; *end is the line that ends the section,
   or -1 when the section is missing */
static int FindKey(IniFile *ini, const char *section, const char *key, int *end)
{
	int i = 0, found = -1;
	*end = -1;
	while (i < ini->count && !IsSection(ini->lines[i], section))
		i++;
	if (i == ini->count)
		return -1;
	for (i++; i < ini->count; i++) {
		const char *line = ini->lines[i] + strspn(ini->lines[i], " \t");
		const char *eq = strchr(line, '=');
		if (*line == '[')
			break;
		if (found < 0 && eq != NULL && *line != ';') {
			char *name = Trimmed(line, eq);
			if (strcasecmp(name, key) == 0)
				found = i;
			free(name);
		}
	}
	*end = i;
	return found;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
	IniFile ini;
	int end, line, len;
	char *value;

	if (ret == NULL || size <= 0)
		return 0;
	ReadIni(file, &ini);
	line = FindKey(&ini, section, key, &end);
	if (line >= 0) {
		const char *eq = strchr(ini.lines[line], '=');
		value = Trimmed(eq + 1, eq + 1 + strlen(eq + 1));
	} else {
		value = Trimmed(def ? def : "", def ? def + strlen(def) : "");
	}
	FreeIni(&ini);

	len = (int)strlen(value);
	if (len > size - 1)
		len = size - 1;
	memcpy(ret, value, len);
	ret[len] = '\0';
	free(value);
	return len;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	IniFile ini;
	int end, line, n;
	char *path, *entry;
	FILE *fp;

	if (value == NULL)
		value = "";
	ReadIni(file, &ini);
	line = FindKey(&ini, section, key, &end);

	/* a key that is there keeps its name as written in the file */
	n = line >= 0 ? (int)(strchr(ini.lines[line], '=') - ini.lines[line]) : (int)strlen(key);
	entry = malloc(n + strlen(value) + 2);
	sprintf(entry, "%.*s=%s", n, line >= 0 ? ini.lines[line] : key, value);

	if (line >= 0) {
		free(ini.lines[line]);
		ini.lines[line] = entry;
	} else {
		/* a new key goes after the last entry of its section, a new section at the end */
		if (end < 0) {
			char *header = malloc(strlen(section) + 3);
			sprintf(header, "[%s]", section);
			ini.lines = realloc(ini.lines, (ini.count + 1) * sizeof(char *));
			ini.lines[ini.count++] = header;
			end = ini.count;
		}
		while (ini.lines[end - 1][0] == '\0')
			end--;
		ini.lines = realloc(ini.lines, (ini.count + 1) * sizeof(char *));
		memmove(&ini.lines[end + 1], &ini.lines[end], (ini.count - end) * sizeof(char *));
		ini.lines[end] = entry;
		ini.count++;
	}

	path = ToPath(file);
	fp = fopen(path, "wb");
	free(path);
	if (fp != NULL) {
		for (int i = 0; i < ini.count; i++) {
			char *line = Recode(ini.lines[i], strlen(ini.lines[i]), "CP932", "UTF-8");
			fprintf(fp, "%s\r\n", line);
			free(line);
		}
		fclose(fp);
	}
	FreeIni(&ini);
	return fp != NULL;
}

/* ---------------------------------------------------------------- LCMapString */

#define LCMAP_HALFWIDTH 0x00400000

/* full-width ASCII forms and the ideographic space to half width; other characters stay */
int LCMapString(int locale, uint32_t flags, const uint16_t *src, int cchSrc, uint16_t *dest, int cchDest)
{
	if (src == NULL)
		return 0;
	if (cchSrc < 0) {
		for (cchSrc = 0; src[cchSrc] != 0; cchSrc++)
			;
		cchSrc++;
	}
	if (cchDest == 0)
		return cchSrc;
	if (cchDest < cchSrc)
		return 0;
	for (int i = 0; i < cchSrc; i++) {
		uint16_t c = src[i];
		if (flags & LCMAP_HALFWIDTH) {
			if (c >= 0xFF01 && c <= 0xFF5E)
				c -= 0xFEE0;
			else if (c == 0x3000)
				c = 0x20;
		}
		dest[i] = c;
	}
	return cchSrc;
}
