@echo off
rem Stand-in for the host's capture-driver uninstall (WinPcap npf.sys): the real driver removal is
rem the host system's and is not shipped here. This script does nothing.
