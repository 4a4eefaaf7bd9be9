@echo off
rem Stand-in for the host's capture-driver install (WinPcap npf.sys): the real driver install is
rem the host system's and is not shipped here. This script does nothing.
