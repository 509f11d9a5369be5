/*
 * Stand-in for the Windows shell's ShellExecuteEx (shell32.dll), which this machine lacks.
 * Built into libshell32.so and found through LD_LIBRARY_PATH; it prints the verb and the file
 * that it was asked to act on and reports success. It carries out nothing.
 */
#include <stdio.h>

typedef struct {
    int struct_size;
    unsigned int mask;
    void *window_handle;
    const char *verb;
    const char *file;
    const char *parameters;
    const char *directory;
    int show_command;
    void *instance_handle;
    void *id_list;
    const char *class_name;
    void *class_key;
    unsigned int hot_key;
    void *icon_handle;
    void *process_handle;
} shell_execute_info;

int ShellExecuteEx(shell_execute_info *info)
{
    printf("shell32 stand-in: %s \"%s\"\n", info->verb ? info->verb : "", info->file ? info->file : "");
    fflush(stdout);
    return 1;
}
