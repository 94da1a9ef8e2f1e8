/* Stand-in for the native arcade cores (the "__Internal" library that the wrappers DllImport).
 * A plain core per game: credits, a session flag, a score, a frame count, the control word per
 * player, pedal and wheel, a 64 KiB memory, the high score table as last set and a queue of sound
 * events. A coin adds a credit (sound 1); start takes a credit and begins a session (sound 2);
 * during a session each frame with any player-1 control bit adds 10 to the score, and the 600th
 * frame ends it. Session flag and score (4 bytes, little-endian) sit in memory at the game's
 * addresses, which match the wrappers' constants. */
#include <stdlib.h>
#include <string.h>

enum { GAME_JOUST, GAME_DEFENDER };

typedef struct { int sessionAddress, scoreAddress, highScoreTableSize; } GameInfo;

static const GameInfo kGames[] = {
    /* JOUST */    { 0xa090, 0xa094, 50 },
    /* DEFENDER */ { 0xA184, 0xA188, 48 },
};

#define MAX_SOUNDS 64
#define SESSION_FRAMES 600

typedef struct {
    int game, credits, session, score, frames, textureId, soundCount;
    unsigned controls[4];
    float pedal, wheel;
    unsigned char mem[0x10000];
    unsigned char highScores[1024];
    int sounds[MAX_SOUNDS];
} Core;

static void core_init(Core *c, int game) { memset(c, 0, sizeof *c); c->game = game; }

static void core_sound(Core *c, int id) { if (c->soundCount < MAX_SOUNDS) c->sounds[c->soundCount++] = id; }

static void core_write_score(Core *c)
{
    int a = kGames[c->game].scoreAddress;
    for (int i = 0; i < 4; i++) c->mem[(a + i) & 0xFFFF] = (unsigned char)(c->score >> (8 * i));
}

static void core_add_coin(Core *c) { c->credits++; core_sound(c, 1); }

static void core_press_start(Core *c)
{
    if (c->credits <= 0) return;
    c->credits--;
    c->session = 1;
    c->score = 0;
    c->frames = 0;
    c->mem[kGames[c->game].sessionAddress & 0xFFFF] = 1;
    core_write_score(c);
    core_sound(c, 2);
}

static void core_run_frame(Core *c)
{
    if (!c->session) return;
    if (c->controls[0]) { c->score += 10; core_write_score(c); }
    if (++c->frames >= SESSION_FRAMES) { c->session = 0; c->mem[kGames[c->game].sessionAddress & 0xFFFF] = 0; }
}

static void core_played_sounds(Core *c, int *data, int size)
{
    int n = c->soundCount < size ? c->soundCount : size;
    memcpy(data, c->sounds, n * sizeof(int));
    if (n < size) data[n] = 0;
    c->soundCount = 0;
}

static void core_get_table(Core *c, unsigned char *t) { memcpy(t, c->highScores, kGames[c->game].highScoreTableSize); }
static void core_set_table(Core *c, const unsigned char *t) { memcpy(c->highScores, t, kGames[c->game].highScoreTableSize); }
static void core_controls(Core *c, int player, unsigned controls) { c->controls[player & 3] = controls; }

/* ---- Joust and Defender: one instance each, no handle, the same exports ---- */
#define SINGLE_CORE(Name, GAME) \
static Core core_##Name; \
int Name##_Initialize(int w, int h) { core_init(&core_##Name, GAME); return 1; } \
void Name##_Dispose(void) { core_init(&core_##Name, GAME); } \
void Name##_SkipStartup(void) { } \
int Name##_InitializeMem(void) { return 1; } \
int Name##_InitializeCPU(void) { return 1; } \
void Name##_Render(int textureID, int w, int h) { core_##Name.textureId = textureID; } \
void Name##_RunForOneFrame(void) { core_run_frame(&core_##Name); } \
void Name##_UpdateControls(int player, unsigned controls) { core_controls(&core_##Name, player, controls); } \
void Name##_GetHighScoreTable(unsigned char *table) { core_get_table(&core_##Name, table); } \
void Name##_SetHighScoreTable(const unsigned char *table) { core_set_table(&core_##Name, table); } \
int Name##_InitializeBaseRom(const unsigned char *data, int size) { return data != NULL && size > 0; } \
int Name##_InitializeBankRom(const unsigned char *data, int size) { return data != NULL && size > 0; } \
void Name##_AddCoin(int player) { core_add_coin(&core_##Name); } \
void Name##_PressStart(int player) { core_press_start(&core_##Name); } \
void Name##_GetPlayedSounds(int *data, int size) { core_played_sounds(&core_##Name, data, size); } \
unsigned char Name##_ReadMem8(int address) { return core_##Name.mem[address & 0xFFFF]; } \
unsigned Name##_PeekControls(int player) { return core_##Name.controls[player & 3]; }

SINGLE_CORE(Joust, GAME_JOUST)
SINGLE_CORE(Defender, GAME_DEFENDER)
