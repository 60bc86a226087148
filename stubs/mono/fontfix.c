/*
 * Mends a fault of libgdiplus (as Debian builds it, drawing text with Pango) that the program
 * meets under Mono: a PrivateFontCollection hands its FcConfig to a Pango font map before any
 * font file is added, Pango keeps the font list it read then (none), so text in a font loaded
 * by PrivateFontCollection.AddFontFile is drawn as boxes (the keypad display, default/lcd2.TTF).
 * Preloaded into Mono (LD_PRELOAD), this library notes which font map each FcConfig was handed
 * to, and tells that map its config changed after each FcConfigAppFontAddFile on it.
 *
 * The DorriLio build compiles it to libfontfix.so beside the program:
 *   gcc -shared -fPIC -O2 -Wall -o libfontfix.so fontfix.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>

#define MAXMAPS 64

static void *maps[MAXMAPS];
static void *configs[MAXMAPS];
static unsigned int count;

void pango_fc_font_map_set_config(void *map, void *config)
{
    static void (*real)(void *, void *);
    if (!real) real = (void (*)(void *, void *)) dlsym(RTLD_NEXT, "pango_fc_font_map_set_config");
    real(map, config);
    maps[count % MAXMAPS] = map;
    configs[count % MAXMAPS] = config;
    count++;
}

int FcConfigAppFontAddFile(void *config, const unsigned char *file)
{
    static int (*real)(void *, const unsigned char *);
    static void (*changed)(void *);
    unsigned int i;
    int ok;
    if (!real) real = (int (*)(void *, const unsigned char *)) dlsym(RTLD_NEXT, "FcConfigAppFontAddFile");
    ok = real(config, file);
    /* the newest note first: a freed collection's config may come back at the same address */
    for (i = count; i > 0 && i + MAXMAPS > count; i--)
        if (configs[(i - 1) % MAXMAPS] == config)
        {
            if (!changed) changed = (void (*)(void *)) dlsym(RTLD_DEFAULT, "pango_fc_font_map_config_changed");
            if (changed) changed(maps[(i - 1) % MAXMAPS]);
            break;
        }
    return ok;
}
