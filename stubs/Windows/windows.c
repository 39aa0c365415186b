/*
 * Windows API 替身（不是Windows）：CMACAddress 调用的 Iphlpapi.dll 的 SendARP 和 Ws2_32.dll 的 inet_addr。
 * 编译为 libIphlpapi.so 和 libWs2_32.so，放在程序集旁，Mono 的 DllImport 即可找到。
 * SendARP 不发送ARP请求，只查内核的邻居表 /proc/net/arp。
 */
#include <stdio.h>
#include <string.h>
#include <arpa/inet.h>

#define ERROR_BAD_NET_NAME 67

/* 点分IPv4地址转为网络字节序整数，与Windows相同；无效地址为INADDR_NONE */
in_addr_t inet_addr(const char *cp)
{
	struct in_addr a;
	return inet_pton(AF_INET, cp, &a) == 1 ? a.s_addr : INADDR_NONE;
}

/* 查dest的MAC地址，按网络上的字节顺序写入mac，长度6，返回0；找不到时返回非0，不动mac */
int SendARP(in_addr_t dest, in_addr_t src, unsigned char *mac, unsigned int *len)
{
	char line[256], ip[64], hw[64];
	unsigned int type, flags, b[6];
	struct in_addr a;
	int found = 0;
	FILE *f = fopen("/proc/net/arp", "r");
	if (f == NULL) return ERROR_BAD_NET_NAME;
	fgets(line, sizeof line, f);
	while (!found && fgets(line, sizeof line, f))
	{
		if (sscanf(line, "%63s %x %x %63s", ip, &type, &flags, hw) == 4
			&& inet_pton(AF_INET, ip, &a) == 1 && a.s_addr == dest && (flags & 0x2)
			&& sscanf(hw, "%x:%x:%x:%x:%x:%x", &b[0], &b[1], &b[2], &b[3], &b[4], &b[5]) == 6)
		{
			for (int i = 0; i < 6; i++) mac[i] = (unsigned char)b[i];
			*len = 6;
			found = 1;
		}
	}
	fclose(f);
	return found ? 0 : ERROR_BAD_NET_NAME;
}
