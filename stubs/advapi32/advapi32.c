/*
 * Stand-in for advapi32.dll's LookupAccountName (Windows API), the one call of it that the
 * licence code (006 AUtils.GetCompCode) makes. Mono maps advapi32.dll to this library through
 * the dllmap in DigestDesktop.exe.config. It answers the computer's account with a SID derived
 * from this machine's /etc/machine-id, with the two-call buffer protocol of the Windows API:
 * a call with too small buffers fails with error 122 (ERROR_INSUFFICIENT_BUFFER) and the sizes.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define SID_TYPE_DOMAIN 3
#define SUB_AUTHORITIES 4
#define SID_SIZE (8 + 4 * SUB_AUTHORITIES)

static int machine_id(unsigned char id[16])
{
	char hex[33] = { 0 };
	FILE *file = fopen("/etc/machine-id", "r");
	if (file == NULL)
		return 0;
	int read = fscanf(file, "%32s", hex);
	fclose(file);
	if (read != 1 || strlen(hex) != 32)
		return 0;
	for (int i = 0; i < 16; i++)
		if (sscanf(hex + 2 * i, "%2hhx", &id[i]) != 1)
			return 0;
	return 1;
}

int LookupAccountName(const char *systemName, const char *accountName, unsigned char *sid, uint32_t *sidSize,
	char *domainName, uint32_t *domainSize, int *use)
{
	unsigned char id[16];
	uint32_t nameSize = (uint32_t)strlen(accountName) + 1;
	if (!machine_id(id))
	{
		errno = ENOENT;
		return 0;
	}
	if (sid == NULL || *sidSize < SID_SIZE || domainName == NULL || *domainSize < nameSize)
	{
		*sidSize = SID_SIZE;
		*domainSize = nameSize;
		errno = ERROR_INSUFFICIENT_BUFFER;
		return 0;
	}
	/* S-1-5-21-a-b-c: revision 1, four sub-authorities, NT authority 5, 21, then the machine's id. */
	unsigned char head[8] = { 1, SUB_AUTHORITIES, 0, 0, 0, 0, 0, 5 };
	uint32_t authority = 21;
	memcpy(sid, head, 8);
	memcpy(sid + 8, &authority, 4);
	memcpy(sid + 12, id, 12);
	*sidSize = SID_SIZE;
	memcpy(domainName, accountName, nameSize);
	*domainSize = nameSize - 1;
	*use = SID_TYPE_DOMAIN;
	return 1;
}
