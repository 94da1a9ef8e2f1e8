/* Stand-in for the native arcade cores (the "__Internal" library that the wrappers DllImport).
 * A plain core per game: credits, a session flag, a score, a frame count, the control word per
 * player, pedal and wheel, a 64 KiB memory, the high score table as last set and a queue of sound
 * events. A coin adds a credit (sound 1); start takes a credit and begins a session (sound 2);
 * during a session each frame with any player-1 control bit adds 10 to the score, and the 600th
 * frame ends it. Session flag and score (4 bytes, little-endian) sit in memory at the game's
 * addresses, which match the wrappers' constants. */
#include <stdlib.h>
#include <string.h>

enum { GAME_JOUST, GAME_DEFENDER, GAME_GAUNTLET, GAME_RAMPAGE, GAME_RBTAPPER };

typedef struct { int sessionAddress, scoreAddress, highScoreTableSize; } GameInfo;

static const GameInfo kGames[] = {
    /* JOUST */    { 0xa090, 0xa094, 50 },
    /* DEFENDER */ { 0xA184, 0xA188, 48 },
    /* GAUNTLET */ { 0x4000, 0x4004, 60 },
    /* RAMPAGE */  { 0xE000, 0xE004, 60 },
    /* RBTAPPER */ { 0xE100, 0xE104, 60 },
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
static void core_read(Core *c, unsigned char *data, int address, int size)
{
    for (int i = 0; i < size; i++) data[i] = c->mem[(address + i) & 0xFFFF];
}
static void core_controls(Core *c, int player, unsigned controls) { c->controls[player & 3] = controls; }

/* ---- One instance per game, no handle: the exports these games share ---- */
#define SINGLE_CORE(Name, GAME) \
static Core core_##Name; \
int Name##_Initialize(int w, int h) { core_init(&core_##Name, GAME); return 1; } \
void Name##_Dispose(void) { core_init(&core_##Name, GAME); } \
void Name##_SkipStartup(void) { } \
void Name##_RunForOneFrame(void) { core_run_frame(&core_##Name); } \
void Name##_UpdateControls(int player, unsigned controls) { core_controls(&core_##Name, player, controls); } \
void Name##_GetHighScoreTable(unsigned char *table) { core_get_table(&core_##Name, table); } \
void Name##_SetHighScoreTable(const unsigned char *table) { core_set_table(&core_##Name, table); } \
void Name##_AddCoin(int player) { core_add_coin(&core_##Name); } \
void Name##_PressStart(int player) { core_press_start(&core_##Name); } \
void Name##_GetPlayedSounds(int *data, int size) { core_played_sounds(&core_##Name, data, size); } \
unsigned Name##_PeekControls(int player) { return core_##Name.controls[player & 3]; } \
void Name##_PokeMem8(int address, unsigned char value) { core_##Name.mem[address & 0xFFFF] = value; }

#define RENDER(Name) void Name##_Render(int textureID, int w, int h) { core_##Name.textureId = textureID; }
#define ROM(Name, Loader) int Name##_##Loader(const unsigned char *data, int size) { return data != NULL && size > 0; }
#define ROM_UNSIZED(Name, Loader) int Name##_##Loader(const unsigned char *data) { return data != NULL; }
#define READ_MEM8(Name) unsigned char Name##_ReadMem8(int address) { return core_##Name.mem[address & 0xFFFF]; }
#define READ_MEM_BLOCK(Name) void Name##_ReadMemBlock(unsigned char *data, int address, int size) { core_read(&core_##Name, data, address, size); }

/* Joust and Defender */
#define WILLIAMS_CORE(Name, GAME) SINGLE_CORE(Name, GAME) RENDER(Name) READ_MEM8(Name) \
    ROM(Name, InitializeBaseRom) ROM(Name, InitializeBankRom) \
    int Name##_InitializeMem(void) { return 1; } \
    int Name##_InitializeCPU(void) { return 1; }

WILLIAMS_CORE(Joust, GAME_JOUST)
WILLIAMS_CORE(Defender, GAME_DEFENDER)

/* Rampage and Tapper: ROM loaders without sizes, memory read in blocks */
#define TILES_CORE(Name, GAME) SINGLE_CORE(Name, GAME) RENDER(Name) READ_MEM_BLOCK(Name) \
    ROM_UNSIZED(Name, InitTiles) ROM_UNSIZED(Name, InitSprites) ROM_UNSIZED(Name, InitProgram)

TILES_CORE(Rampage, GAME_RAMPAGE)
TILES_CORE(RBTapper, GAME_RBTAPPER)

/* ---- Gauntlet and Gauntlet II: a handle per instance, the SLAP chip's game as set at start ---- */
typedef struct { Core core; int slap; } GauntletUnit;

void *Gauntlet_Initialize(int w, int h) { GauntletUnit *u = malloc(sizeof *u); core_init(&u->core, GAME_GAUNTLET); u->slap = -1; return u; }
void Gauntlet_Dispose(GauntletUnit *u) { free(u); }
void Gauntlet_SkipStartup(GauntletUnit *u) { }
int Gauntlet_InitializeMobRom(GauntletUnit *u, const unsigned char *data, int size) { return data != NULL && size > 0; }
int Gauntlet_InitializeAnRom(GauntletUnit *u, const unsigned char *data, int size) { return data != NULL && size > 0; }
int Gauntlet_InitializeFixedCPU(GauntletUnit *u, const unsigned char *data, int size, int slap) { u->slap = slap; return data != NULL && size > 0; }
int Gauntlet_InitializeEEROM(GauntletUnit *u, const unsigned char *data, int size) { return data != NULL && size > 0; }
void Gauntlet_Render(GauntletUnit *u, int textureID, int w, int h) { u->core.textureId = textureID; }
void Gauntlet_RunForOneFrame(GauntletUnit *u) { core_run_frame(&u->core); }
void Gauntlet_UpdateControls(GauntletUnit *u, int player, unsigned controls) { core_controls(&u->core, player, controls); }
void Gauntlet_GetHighScoreTable(GauntletUnit *u, unsigned char *table) { core_get_table(&u->core, table); }
void Gauntlet_SetHighScoreTable(GauntletUnit *u, const unsigned char *table) { core_set_table(&u->core, table); }
void Gauntlet_AddCoin(GauntletUnit *u, int player) { core_add_coin(&u->core); }
void Gauntlet_PressStart(GauntletUnit *u, int player) { core_press_start(&u->core); }
void Gauntlet_GetPlayedSounds(GauntletUnit *u, int *data, int size) { core_played_sounds(&u->core, data, size); }
unsigned char Gauntlet_ReadMem8(GauntletUnit *u, int address) { return u->core.mem[address & 0xFFFF]; }
unsigned char Gauntlet_ReadMemBlock(GauntletUnit *u, unsigned char *data, int address, int size) { core_read(&u->core, data, address, size); return size > 0 ? data[0] : 0; }
unsigned Gauntlet_PeekControls(GauntletUnit *u, int player) { return u->core.controls[player & 3]; }
int Gauntlet_PeekSlap(GauntletUnit *u) { return u->slap; }
