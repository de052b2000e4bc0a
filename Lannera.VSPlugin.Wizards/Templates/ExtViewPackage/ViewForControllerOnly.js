Ext.define('$appnamespace$', {
    extend: 'Ext.panel.Panel',
    xtype: '$safeitemnamelower$',
    controller: '$safeitemnamelower$',
    title: '$packagename$'
});
