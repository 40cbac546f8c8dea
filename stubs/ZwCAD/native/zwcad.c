/* Stand-in for the CAD host's native entry points (zwcad.exe) that the plug-ins reach through
   DllImport: each does nothing and returns the host's normal status. Not the host's code. */
#include <stddef.h>

#define RTNORM 5100

int zcedSetFunHelp(const void *name, const void *file, const void *topic, int cmd) { return RTNORM; }
int zcedCmd(const void *resbuf) { return RTNORM; }
int zcedEvaluateLisp(const void *expr, void **result) { *result = NULL; return RTNORM; }
int zcedInvoke(const void *args, void **result) { *result = NULL; return RTNORM; }
int zcedGetSym(const void *name, void **result) { *result = NULL; return RTNORM; }
int zcedSetStatusBarProgressMeter(const void *msg, int minpos, int maxpos) { return 0; }
int zcedSetStatusBarProgressMeterPos(int pos) { return 0; }
int zcedSetStatusBarProgressMeterStop(void) { return 0; }
